/*
 * Speech balloon on top of the message panel: MessageText sizes both balloon sprites to the
 * measured text, and Show picks side, row and normal or thinking style before the base slide-in.
 */
using UnityEngine;

/// <summary>
/// ADVシーンメッセージパネルコンポーネント
/// </summary>
public class ADVTalkBalloon : ADVMessagePanel
{
	private enum BALLOON_TYPE
	{
		NOMAL,
		THINKING,
	}

	[SerializeField] private UISprite	m_LeftBalloonSprite;
	[SerializeField] private UISprite	m_RightBalloonSprite;

	[SerializeField]
	private UILabel m_NameLabel;

	private BALLOON_TYPE		m_BalloonType = BALLOON_TYPE.NOMAL;
	private int m_TemporarilyTextHeght;

	public override string MessageText
	{
		get
		{
			return m_MessageLabel.text;
		}
		set
		{
			m_MessageLabel.text = value;
			Debug.Log(string.Empty + m_MessageLabel.height);
			m_MessageLabel.ProcessText();
			// ProcessText lays the full text out first so height is known before the typewriter
			// blanks it; balloons are 250 taller, e.g. a 60-unit text gives 310.
			m_LeftBalloonSprite.height = 250 + m_MessageLabel.height;
			m_RightBalloonSprite.height = 250 + m_MessageLabel.height;

			m_TemporarilyTextHeght = 250 + m_MessageLabel.height;
			m_TypewriterLabel = m_MessageLabel.GetComponent<TypewriterLabel>();
			m_TypewriterLabel.TargetText = m_MessageLabel.text;
			m_MessageLabel.text = string.Empty;
			m_MessageLabel.ProcessText();
		}
	}

	public string NameText
	{
		get{ return m_NameLabel.text; }
		set{ m_NameLabel.text = value; }
	}

	public void Show(ADVCharacterPanel.POS pos, float sec = 0.1f, int type = 0, int underFlg = 0)
	{
		// The int is cast straight to the enum: 0 is normal and 1 thinking; other values match
		// neither branch and leave spriteName empty.
		m_BalloonType = (BALLOON_TYPE)type;

		string spriteName = string.Empty;
		if (m_BalloonType == BALLOON_TYPE.NOMAL)
		{
			spriteName = "adv_Serif";

			m_NameLabel.transform.localPosition = new Vector3( m_NameLabel.transform.localPosition.x, -106f, m_NameLabel.transform.localPosition.z );
			m_MessageLabel.transform.localPosition = new Vector3( m_MessageLabel.transform.localPosition.x, -188f, m_MessageLabel.transform.localPosition.z );
		}
		else if (m_BalloonType == BALLOON_TYPE.THINKING)
		{
			// The thinking style grows the balloons 50 past the height stored by MessageText and
			// moves both labels 46 units lower.
			m_LeftBalloonSprite.height = m_TemporarilyTextHeght + 50;
			m_RightBalloonSprite.height = m_TemporarilyTextHeght + 50;

			spriteName = "adv_Serif2";

			m_NameLabel.transform.localPosition = new Vector3(m_NameLabel.transform.localPosition.x, -152f, m_NameLabel.transform.localPosition.z);
			m_MessageLabel.transform.localPosition = new Vector3(m_MessageLabel.transform.localPosition.x, -234f, m_MessageLabel.transform.localPosition.z);
		}


		// x is -400 for LEFT and -220 otherwise; underFlg 0 puts the balloon at y 50, any other
		// value at y -250.
		if (pos == ADVCharacterPanel.POS.LEFT)
		{
			if (underFlg == 0)
			{
				transform.localPosition = new Vector3(-400, 50f, transform.localPosition.z);
			}
			else
			{
				transform.localPosition = new Vector3(-400, -250f, transform.localPosition.z);
			}
		}
		else
		{
			if (underFlg == 0)
			{
				transform.localPosition = new Vector3(-220, 50f, transform.localPosition.z);
			}
			else
			{
				transform.localPosition = new Vector3(-220, -250f, transform.localPosition.z);
			}
			
		}

		m_LeftBalloonSprite	.gameObject.SetActive(false);
		m_RightBalloonSprite.gameObject.SetActive(false);

		if (pos == ADVCharacterPanel.POS.RIGHT)
		{
			m_RightBalloonSprite.gameObject.SetActive(true);
			m_RightBalloonSprite.spriteName = spriteName;
		}
		else
		{
			m_LeftBalloonSprite.gameObject.SetActive(true);
			m_LeftBalloonSprite.spriteName = spriteName;
		}

		// Base Show slides in only when the panel is hidden or hiding; if already visible, the new
		// position and sprite apply at once.
		Show(sec);
	}
}
