/*
 * Lets the player change BGM and sound-effect volume in steps of 0.2 with up and down buttons. The
 * sliders are kept in step with the sound manager's values, which are read again each time the
 * window is enabled. Going back saves the play data.
 */
using UnityEngine;

/// <summary>
/// @brief サウンドウインドウクラス
/// </summary>
public class SoundWindow : SubWindow
{
	//BGM調節用スライダー初期値
	[SerializeField]
	private UISlider m_BGMVolumeSlider;

	//SE調節用スライダー初期値 
	[SerializeField]
	private UISlider m_SEVolumeSlider;

	protected override void Start()
	{

		base.Start();
	}

	protected override void OnEnable() 
	{
		base.OnEnable();
		m_BGMVolumeSlider.value = SoundManager.BGMVolume;
		m_SEVolumeSlider.value = SoundManager.SEVolume;
	}

	public void OnClickBackButton()
	{
        Window.FindWindow<EtcWindow>().Show();
		App.Instance.SavePlayData ();
		Hide();
	}

	public void OnClickBGMVolumeUpButton()
	{
		// Raised only while below 1.0, so from 0.8 one press reaches 1.0 and further presses do
		// nothing. The down buttons mirror this at 0.0.
		if (SoundManager.BGMVolume < 1.0f) 
		{
			SoundManager.BGMVolume += 0.2f;
			m_BGMVolumeSlider.value = SoundManager.BGMVolume;
		}
	}

	public void OnClickBGMVolumeDownButton()
	{
		if (SoundManager.BGMVolume > 0.0f) 
		{
			SoundManager.BGMVolume -= 0.2f;
			m_BGMVolumeSlider.value = SoundManager.BGMVolume;
		}
	}

	public void OnClickSEVolumeUpButton()
	{
		if (SoundManager.SEVolume < 1.0f) 
		{
			SoundManager.SEVolume += 0.2f;
			m_SEVolumeSlider.value = SoundManager.SEVolume;
		}
	}

	public void OnClickSEVolumeDownButton()
	{
		if (SoundManager.SEVolume > 0.0f) 
		{
			SoundManager.SEVolume -= 0.2f;
			m_SEVolumeSlider.value = SoundManager.SEVolume;
		}
	}

}
