/*
 * Battle pause menu that lets the player retire or resume the fight and adjust BGM and SE volume,
 * where the sliders and the step buttons both write to SoundManager. Setup must run before the
 * retire or resume handlers, because they call into the stored BattleScene. Play data is saved on
 * resume and again whenever the window finishes hiding.
 */
using UnityEngine;
public class BattleMenuWindow : Window
{
    [SerializeField]
    private UISlider m_BGMVolumeSlider;
    [SerializeField]
    private UISlider m_SEVolumeSlider;

    // Titleラベル
    [SerializeField]
    private UILabel m_TitleLabel;
    // Title
    public string Title
    {
        get { return m_TitleLabel.text; }
        set { m_TitleLabel.text = value; }
    }
    // SubTitleラベル
    [SerializeField]
    private UILabel m_SubTitleLabel;
    // Subtitle
    public string SubTitle
    {
        get { return m_SubTitleLabel.text; }
        set { m_SubTitleLabel.text = value; }
    }

    /// <summary>
    /// Set by Setup and used by the retire and resume handlers, so both need Setup to have run
    /// first.
    /// </summary>
    private BattleScene m_BattleScene;
    // Setup
    public void Setup(BattleScene scene)
    {
        ShowTime = 0f;
        m_BattleScene = scene;
    }
    // リタイアボタンクリック時
    public void OnClickRetireButton()
    {
        // The gameObject and "OnRetire" passed here route the answer back to this window's
        // OnRetire, so retiring waits for the player's choice.
        MessageBoxWindow.Show("ほんとうにリタイアしますか？", MessageBoxWindow.Buttons.YesNo, gameObject, "OnRetire");
    }
    // オプションボタンクリック時
    public void OnClickOptionButton()
    {
    }
    // 再度クエストを受けるボタンクリック時
    public void OnClickResumeButton()
    {
        // Saving happens before the window closes and the battle resumes.
        App.Instance.SavePlayData();
        OnClickCloseButton();
        m_BattleScene.Resume();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // Each slider is checked for null here so a layout without it still opens, and syncing on
        // enable shows the current volumes each time the menu opens.
        if (m_BGMVolumeSlider != null)
        {
            m_BGMVolumeSlider.value = SoundManager.BGMVolume;
        }
        if (m_SEVolumeSlider != null)
        {
            m_SEVolumeSlider.value = SoundManager.SEVolume;
        }
    }
    protected override void OnHided()
    {
        App.Instance.SavePlayData();
        base.OnHided();
    }
    public void OnRetire(MessageBoxWindow.Result result)
    {
        // Any answer other than Yes leaves the battle untouched.
        if (result == MessageBoxWindow.Result.Yes)
        {
            m_BattleScene.Retire();
        }
    }

    // BGM音量Up
    public void OnClickBGMVolumeUp()
    {
        // The slider reads the value back from SoundManager instead of adding 0.2 to itself, so it
        // shows whatever value SoundManager keeps.
        SoundManager.BGMVolume += 0.2f;
        m_BGMVolumeSlider.value = SoundManager.BGMVolume;
    }
    // BGM音量Down
    public void OnClickBGMVolumeDown()
    {
        SoundManager.BGMVolume -= 0.2f;
        m_BGMVolumeSlider.value = SoundManager.BGMVolume;
    }
    // SE音量UP
    public void OnClickSEVolumeUp()
    {
        SoundManager.SEVolume += 0.2f;
        m_SEVolumeSlider.value = SoundManager.SEVolume;
    }
    // SE音量Down
    public void OnClickSEVolumeDown()
    {
        SoundManager.SEVolume -= 0.2f;
        m_SEVolumeSlider.value = SoundManager.SEVolume;
    }
    // BGM音量変更
    public void OnChangeBGMVolume()
    {
        // Slider change callback: the slider's value becomes the new volume directly, while the
        // step buttons move it by 0.2.
        SoundManager.BGMVolume = m_BGMVolumeSlider.value;
    }
    // SE音量変更
    public void OnChangeSEVolume()
    {
        SoundManager.SEVolume = m_SEVolumeSlider.value;
    }
}
