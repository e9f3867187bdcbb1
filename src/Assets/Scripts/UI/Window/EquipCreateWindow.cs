using UnityEngine;

/// <summary> 装備作成ウインドウ  </summary>
public class EquipCreateWindow : SubWindow
{
    public EquipCreateWindow() : base()
    {
    }

    /// <summary>
    /// 作成詳細ウインドウを表示する
    /// </summary>
    /// <param name="type">装備の武器タイプ</param>
    void ShowDetail(Define.EQUIP_TYPE type)
    {
        // SetType runs before Show, so the title, icon and costs are set before the detail window
        // is shown. This window then hides itself.
        EquipCreateDetailWindow createWindow = Window.FindWindow<EquipCreateDetailWindow>();
        createWindow.SetType(type);
        createWindow.Show();

        Hide();
    }

	/// <summary>
	/// Window.Show()のオーバーライド
	/// </summary>
	public override void Show()
	{
		base.Show();
		
		// Opening this window always hides HomePanel. The back button shows WeponWindow and does
		// not show HomePanel again.
		Panel.FindPanel<HomePanel>().Hide();
	}

    /// <summary>
    /// 戻るボタンを押したとき
    /// </summary>
    public void OnClickBackButton()
    {
        // Returns to the weapon window. Each type button instead goes forward through ShowDetail,
        // which hides this window after the detail window is shown.
        Window.FindWindow<WeponWindow>().Show();
        Hide();
    }

    /// <summary>
    /// アクセサリーボタンを押したとき
    /// </summary>
    public void OnClickAccessoryButton()
    {
        ShowDetail(Define.EQUIP_TYPE.ACCESSORIES);
    }

    /// <summary>
    /// ナックルボタンを押したとき
    /// </summary>
    public void OnClickKnuckleButton()
    {
        ShowDetail(Define.EQUIP_TYPE.GRAPPLE);
    }

    /// <summary>
    /// ソードボタンを押したとき
    /// </summary>
    public void OnClickSwordButton()
    {
        ShowDetail(Define.EQUIP_TYPE.SWORD);
    }

    /// <summary>
    /// ガンボタンを押したとき
    /// </summary>
    public void OnClickGunButton()
    {
        ShowDetail(Define.EQUIP_TYPE.GUN);
    }

    /// <summary>
    /// グレートソードボタンを押したとき
    /// </summary>
    public void OnClickGreateSwordButton()
    {
        ShowDetail(Define.EQUIP_TYPE.GREATSWORD);
    }

    /// <summary>
    /// ブックボタンを押したとき
    /// </summary>
    public void OnClickBookButton()
    {
        ShowDetail(Define.EQUIP_TYPE.BOOK);
    }

    /// <summary>
    /// アローボタンを押したとき
    /// </summary>
    public void OnClickArrowButton()
    {
        ShowDetail(Define.EQUIP_TYPE.ARCHERY);
    }

    /// <summary>
    /// マイクボタンを押したとき
    /// </summary>
    public void OnClickMicButton()
    {
        ShowDetail(Define.EQUIP_TYPE.MICROPHONE);
    }
    /// <summary>
    /// サイヤボタンを押したとき
    /// </summary>
    public void OnClickScyheButton()
    {
        ShowDetail(Define.EQUIP_TYPE.SCYTHES);
    }

    /// <summary>
    /// キーボードボタンを押したとき
    /// </summary>
    public void OnClickKeyboradButton()
    {
        ShowDetail(Define.EQUIP_TYPE.KEYBOARD);
    }

    /// <summary>
    /// 槍ボタンを押したとき
    /// </summary>
    public void OnClickSpeaButton()
    {
        ShowDetail(Define.EQUIP_TYPE.LANCE);
    }

    /// <summary>
    /// ギターボタンを押したとき
    /// </summary>
    public void OnClickGuitarButton()
    {
        ShowDetail(Define.EQUIP_TYPE.GUITAR);
    }

    /// <summary>
    /// 杖ボタンを押したとき
    /// </summary>
    public void OnClickStaffButton()
    {
        ShowDetail(Define.EQUIP_TYPE.STAFF);
    }
}
