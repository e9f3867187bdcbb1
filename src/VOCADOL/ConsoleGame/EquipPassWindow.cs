/*
 * Confirms moving an equip that another unit already wears onto the unit being edited. Setup looks
 * up the current wearer from the equip's owner ID and shows both units' icons. The Yes button
 * takes the equip off the wearer and puts it into the target slot, then saves units and equips. It
 * then returns to NextWindow and also hides EquipListWindow. OnHided drops the stored unit and
 * equip references.
 */
using UnityEngine;

/// <summary>
/// 装備を新しく装備をする際に別のユニットに
/// 装備していた場合、そこから破棄しなくてはならないため、
/// 確認するためのウィンドウ
/// </summary> 
public class EquipPassWindow : Window
{
	// 他ユニットのデータ
	private PlayData.UnitData m_FromUnitData;
	// 自ユニットのデータ
	private PlayData.UnitData m_TargetUnitData;

	// 装備データ
	private PlayData.EquipData m_EquipData;
	// 他ユニットのアイコン
	[SerializeField]
	private UISprite m_FromUnitSprite;
	// 自ユニットのアイコン
	[SerializeField]
	private UISprite m_TargetUnitSprite;
	// 装備スロットの番号
	private int m_EquipSlotIndex = -1;

	/// <summary>
	/// データ等を入れる処理
	/// </summary>
	public void Setup(PlayData.UnitData target, PlayData.EquipData equip, int equipSlotIndex)
	{
		// The wearer is found through the equip's EquipUnitUniqueID; if none is found, the Yes
		// button moves nothing.
		m_FromUnitData = App.Instance.PlayData.FindUnitData(equip.EquipUnitUniqueID);
		m_TargetUnitData = target;
		m_EquipData = equip;
		m_EquipSlotIndex = equipSlotIndex;

		int version = Define.GetVersionInt(VOCADOL.GameSettings.Instance.Version);

		// Each icon uses the atlas for the base unit ID, with a sprite name made of that ID
		// followed by "_21".
		if(m_FromUnitData != null && m_FromUnitSprite != null)
		{
			// アトラスのセット
			m_FromUnitSprite.atlas = App.Instance.GetUnitIconAtlasFromID(m_FromUnitData.BaseUnit.ID);
			// スプライト名を指定
			m_FromUnitSprite.spriteName = m_FromUnitData.BaseUnit.ID + "_21";
		}

		if(m_TargetUnitData != null && m_TargetUnitSprite != null)
		{
			// アトラスのセット
			m_TargetUnitSprite.atlas = App.Instance.GetUnitIconAtlasFromID(m_TargetUnitData.BaseUnit.ID);
			// スプライト名を指定
			m_TargetUnitSprite.spriteName = m_TargetUnitData.BaseUnit.ID + "_21";
		}
	}

	/// <summary>
	/// 隠される処理
	/// </summary>
	protected override void OnHided()
	{
		// The slot index is not reset here; Setup overwrites it each time.
		base.OnHided();

		// 予備等をクリアする
		m_FromUnitData = null;
		m_TargetUnitData = null;
		m_EquipData = null;
	}

	/// <summary>
	/// 「はい」ボタンが押されたときに行われる処理
	/// </summary>
	public void OnClickYesButton()
	{
		// 装備の着脱を行う
		if(m_FromUnitData != null && m_TargetUnitData != null)
		{
			// 装備品を外す前ユニットに対して行う
			m_FromUnitData.ExclusionEquip(m_EquipData);
			// 着脱後ユニットに対して装備
			m_TargetUnitData.SetEquipAt(m_EquipSlotIndex, m_EquipData);
			// ユニット2つはセットしなおす
			App.Instance.PlayData.UpdateUnitData(m_FromUnitData);
			// Both unit records are stored back before the equip's owner link changes and
			// everything is saved.
			App.Instance.PlayData.UpdateUnitData(m_TargetUnitData);
			// 装備品についても装備ユニットを変更
			App.Instance.PlayData.UpdateUserEquipData(m_EquipData, true);
			// ユーザーデータの二つを保存する
			App.Instance.PlayData.SaveUserUnitData();
			// 装備データを保存
			App.Instance.PlayData.SaveUserEquipData();
		}
		// NextWindow is refreshed and the list window hidden whether or not the move took place.
		if(NextWindow != null)
		{
			NextWindow.Refresh();
			NextWindow.Show();
		}
		Hide();
		// 装備品のウィンドウを隠す
		Window.FindWindow<EquipListWindow>().Hide();
	}

	/// <summary>
	/// 「いいえ」ボタンが押されたときに行われる処理
	/// </summary>
	public void OnClickNoButton()
	{
		// Only this window closes; EquipListWindow is left as it is.
		Hide();
	}
}
