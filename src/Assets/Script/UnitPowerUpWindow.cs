/*
 * Lets the player pick material units for a base unit, showing their names and total material EXP.
 * On confirm it consumes the materials to strengthen the base unit. The power-up removes each
 * material from PlayData and adds EXP, with a 10% chance of 1.5x. It raises each strengthening
 * stat up to the nearest table cap, saves units and user info, counts the mission, and passes
 * before and after data to PowerUpScene. SetUnitData must run before either button handler, since
 * both read m_UnitData.
 */
using UnityEngine;

/// <summary>
/// ユニット強化ウィンドウ（素材ユニットを合成してベースユニットを強化する）
/// </summary>
public class UnitPowerUpWindow : SubWindow
{
	// 大成功の確率(%)
	const int GREAT_SUCCESS_RATE = 10;

	[SerializeField] private UILabel m_UnitLabel;
	[SerializeField] private UILabel m_MaterialLabel;
	[SerializeField] private UILabel m_ExpLabel;

	private PlayData.UnitData m_UnitData;
	/// <summary>
	/// Starts as an empty array rather than null because the power-up guard reads its Length.
	/// </summary>
	private PlayData.UnitData[] m_MaterialUnitDatas = new PlayData.UnitData[0];

	/// <summary>
	/// ベースユニットを設定
	/// </summary>
	public void SetUnitData(PlayData.UnitData unitData)
	{
		m_UnitData = unitData;
		m_UnitLabel.text = unitData.BaseUnit.Name + " Lv." + unitData.Lv;
	}

	/// <summary>
	/// 素材を空にする
	/// </summary>
	public void SetMaterialEmptyAll()
	{
		SetMaterialUnitDatas(null);
	}

	/// <summary>
	/// 素材ユニットを設定
	/// </summary>
	public void SetMaterialUnitDatas(PlayData.UnitData[] materials)
	{
		// null becomes an empty array, which is how SetMaterialEmptyAll clears the selection.
		m_MaterialUnitDatas = materials ?? new PlayData.UnitData[0];

		string text = string.Empty;
		ulong exp = 0;
		for (int i = 0; i < m_MaterialUnitDatas.Length; i++)
		{
			text += m_MaterialUnitDatas[i].BaseUnit.Name + " Lv." + m_MaterialUnitDatas[i].Lv + "\n";
			exp += m_MaterialUnitDatas[i].BaseUnit.MaterialExp;
		}
		// Empty text can only mean no materials, so the prompt is shown in place of a list.
		m_MaterialLabel.text = (text == string.Empty) ? "素材を選択してください" : text;
		m_ExpLabel.text = "獲得EXP：" + exp;
	}

	/// <summary>
	/// 素材選択ボタン
	/// </summary>
	public void OnClickMaterialButton()
	{
		UnitListWindow window = Window.FindWindow<UnitListWindow>();
		window.SetTargetUnit(m_UnitData);
		window.SetMode(UnitListWindow.MODE.MATERIAL);
		window.Setup();
		Hide();
	}

	/// <summary>
	/// 強化ボタン
	/// </summary>
	public void OnClickPowerUpButton()
	{
		// A missing base unit and an empty material list get the same prompt, and nothing is
		// consumed.
		if (m_UnitData == null || m_MaterialUnitDatas.Length == 0)
		{
			HomeDialogWindow.Show(string.Empty, "素材を選択してください", HomeDialogWindow.Buttons.OK);
			return;
		}

		PlayData playData = App.Instance.PlayData;

		// 強化前の状態を保存
		PlayData.UnitData before = new PlayData.UnitData(m_UnitData.BaseUnit);
		// before is built from the base unit and UniqueID and filled by CopyData before any change
		// below; it reaches PowerUpScene as BeforeUnitData.
		before.UniqueID = m_UnitData.UniqueID;
		before.CopyData(m_UnitData);

		// 素材の経験値とステータスを合計
		ulong exp = 0;
		int hp = 0, def = 0, str = 0, dex = 0, spd = 0, luc = 0;
		for (int i = 0; i < m_MaterialUnitDatas.Length; i++)
		{
			Unit m = m_MaterialUnitDatas[i].BaseUnit;
			exp += m.MaterialExp;
			hp += m.MaterialHP;
			def += m.MaterialDEF;
			str += m.MaterialSTR;
			dex += m.MaterialDEX;
			spd += m.MaterialSPD;
			luc += m.MaterialLUC;
			// Each material is removed from PlayData inside the loop, after its stats have been
			// read.
			playData.RemoveUnitData(m_MaterialUnitDatas[i]);
		}

		// 大成功なら経験値1.5倍
		int status = (Random.Range(0, 100) < GREAT_SUCCESS_RATE) ? 1 : 0;
		// exp / 2 is integer division, so 301 EXP becomes 451 on a great success.
		if (status == 1) exp += exp / 2;
		m_UnitData.AddExp(exp);

		// 強化テーブルの上限まで強化値を上げる
		UnitStrengtheingTable.StrengtheingData sd = App.Instance.GetUnitStrengthNearestData(m_UnitData);
		// With no table entry the stats stay as they are, but the EXP is still added and the
		// materials are already removed.
		if (sd != null)
		{
			m_UnitData.SetStengtheingMaxHP(Raise(m_UnitData.GetStengtheningMaxHP(), hp, sd.HP));
			m_UnitData.SetStengtheingDEF(Raise(m_UnitData.GetStengtheningDEF(), def, sd.DEF));
			m_UnitData.SetStengtheingSTR(Raise(m_UnitData.GetStengtheningSTR(), str, sd.STR));
			m_UnitData.SetStengtheingDEX(Raise(m_UnitData.GetStengtheningDEX(), dex, sd.DEX));
			m_UnitData.SetStengtheingSPD(Raise(m_UnitData.GetStengtheningSPD(), spd, sd.SPD));
			m_UnitData.SetStengtheingLUC(Raise(m_UnitData.GetStengtheningLUC(), luc, sd.LUC));
		}
		m_UnitData.Refresh();

		playData.UpdateUnitData(m_UnitData);
		playData.SaveUserUnitData();
		// The power-up count is incremented and saved before the mission check is told of one more
		// power-up.
		playData.Info.UnitPowerupCount++;
		playData.SaveUserInfoData();
		playData.MissionCheck_UnitPowerupCount(1);

		PowerUpSceneParameter param = new PowerUpSceneParameter();
		param.Status = status;
		param.BeforeUnitData = before;
		param.TargetUnitData = m_UnitData;
		param.MaterialUnitDatas = m_MaterialUnitDatas;

		// The list window is switched back to power-up mode before the scene change.
		Window.FindWindow<UnitListWindow>().SetMode(UnitListWindow.MODE.POWER_UP);
		SceneManager.Instance.ChangeScene<PowerUpScene>(param, false);
		Hide();
	}

	// 上限を超えないように加算
	private static int Raise(int now, int add, int max)
	{
		// Stats already at or above max are left unchanged; otherwise the sum is clamped, so now
		// 8, add 5 and max 10 gives 10.
		return (now < max) ? Mathf.Min(now + add, max) : now;
	}
}
