// Stand-in for NGUI's controls (UIButton, UIToggle, UIGrid, UIProgressBar/UISlider/UIScrollBar, UIInput, UIPopupList, UIScrollView, UICenterOnChild): values and layout only.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public float duration = 0.2f;
	protected State mState = State.Normal;

	public Color defaultColor { get; set; } = Color.white;
	/// <summary>
	/// This stub only stores the state; NGUI also tweens the widget colour for it.
	/// </summary>
	public virtual void SetState(State state, bool instant) { mState = state; }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] string mNormalSprite;

	public bool isEnabled
	{
		get { return enabled && mState != State.Disabled; }
		// Only the state is used here; NGUI also checks the collider and enables or disables it.
		set { SetState(value ? State.Normal : State.Disabled, false); }
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			var sprite = GetComponent<UISprite>();
			if (mState == State.Normal && sprite != null) sprite.spriteName = value;
		}
	}
}

public class UIToggle : UIWidgetContainer
{
	/// <summary>
	/// Only stored here; NGUI's setter also runs onChange and handles toggle groups.
	/// </summary>
	[field: SerializeField] public bool value { get; set; }
}

// lays the active children out in cells, in their order under the grid
public class UIGrid : UIWidgetContainer
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;

	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	public void AddChild(Transform t)
	{
		if (t == null) return;
		t.parent = transform;
		Reposition();
	}

	public bool RemoveChild(Transform t)
	{
		var list = GetChildList();
		if (!list.Remove(t)) return false;
		Position(list);
		return true;
	}

	public void Reposition() { Position(GetChildList()); }

	void Position(List<Transform> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
			list[i].localPosition = new Vector3(cellWidth * x, -cellHeight * y, list[i].localPosition.z);
		}
	}
}

public class UIProgressBar : UIWidgetContainer
{
	[SerializeField] float mValue = 1f;
	/// <summary>
	/// Only clamped and stored; NGUI also redraws the bar and runs onChange.
	/// </summary>
	public float value { get { return mValue; } set { mValue = Mathf.Clamp(value, 0f, 1f); } }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }

public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	[SerializeField] string mValue = "";
	[SerializeField] UILabel mLabel;

	// the label that shows the text: a child label, else one on this object
	public UILabel label
	{
		get
		{
			// NGUI's label is a plain field; this stub searches the children and adds a UILabel if
			// none is found.
			if (mLabel == null) mLabel = GetComponentInChildren<UILabel>();
			if (mLabel == null) mLabel = gameObject.AddComponent<UILabel>();
			return mLabel;
		}
		set { mLabel = value; }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			label.text = value;
			Run(onChange);
		}
	}

	public string text { get { return value; } set { this.value = value; } }

	public void Submit() { Run(onSubmit); }

	void Run(List<EventDelegate> list)
	{
		var prev = current;
		current = this;
		try { EventDelegate.Execute(list); } finally { current = prev; }
	}
}

public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			var prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = prev; }
		}
	}
}

// the content moves with the transform; the panel's clipOffset moves the other way (NGUI's MoveRelative)
public class UIScrollView : MonoBehaviour
{
	public Vector3 currentMomentum = Vector3.zero;
	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
	}

	public void MoveRelative(Vector3 rel)
	{
		transform.localPosition = transform.localPosition + rel;
		Vector2 co = panel.clipOffset;
		panel.clipOffset = new Vector2(co.x - rel.x, co.y - rel.y);
	}

	public void ResetPosition()
	{
		Vector2 co = panel.clipOffset;
		MoveRelative(new Vector3(co.x, co.y, 0f));
		currentMomentum = Vector3.zero;
	}

	// scroll wheel: NGUI's default scrollWheelFactor 0.25 of a 100-unit step
	public void Scroll(float delta) { MoveRelative(new Vector3(0f, -delta * 25f, 0f)); }
}

public class UICenterOnChild : MonoBehaviour
{
	public void CenterOn(Transform target)
	{
		UIScrollView sv = null;
		for (Transform t = transform; t != null && sv == null; t = t.parent) sv = t.GetComponent<UIScrollView>();
		if (sv == null || target == null) return;
		Vector3[] corners = sv.panel.worldCorners;
		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
		Transform pt = sv.transform;
		Vector3 offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint(center);
		offset.z = 0f;
		// This jumps at once; NGUI springs the panel there over several frames.
		sv.MoveRelative(-offset);
	}
}
