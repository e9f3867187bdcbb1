/*
 * Pause menu for the search scene, with volume controls, resume and retire. Setup copies the
 * current volumes into the sliders. Play data is saved whenever the window is hidden, and again on
 * either retire answer.
 */
using UnityEngine;

public class SearchMenuWindow : Window
{
	[SerializeField] private UISlider m_BGMVolumeSlider;
	[SerializeField] private UISlider m_SEVolumeSlider;
	SearchScene m_SearchScene;

	public void Setup(SearchScene scene)
	{
		ShowTime = 0f;
		m_BGMVolumeSlider.value = SoundManager.BGMVolume;
		m_SEVolumeSlider.value = SoundManager.SEVolume;
		m_SearchScene = scene;
	}

	protected override void OnHided()
	{
		App.Instance.SavePlayData();
		base.OnHided();
	}

	public void OnClickRetireButton()
	{
		MessageBoxWindow.Show("ほんとうにリタイアしますか？", MessageBoxWindow.Buttons.YesNo, gameObject, "OnRetire");
	}

	public void OnClickOptionButton()
	{
		
	}

	public void OnClickResumeButton()
	{
		OnClickCloseButton();
		m_SearchScene.Resume();
	}

	public void OnRetire(MessageBoxWindow.Result result)
	{
		App.Instance.SavePlayData();
		// Play data is saved on both answers; only Yes retires.
		if (result == MessageBoxWindow.Result.Yes) m_SearchScene.Retire();
	}

	public void OnClickBGMVolumeUpButton()
	{
		// Each step moves by 0.2, and only while the volume is below 1 (or above 0 for the down
		// buttons). From 0.4, one press gives 0.6, and the slider is updated to match.
		if (SoundManager.BGMVolume < 1f)
		{
			SoundManager.BGMVolume += 0.2f;
			m_BGMVolumeSlider.value = SoundManager.BGMVolume;
		}
		
	}

	public void OnClickBGMVolumeDownButton()
	{
		if (SoundManager.BGMVolume > 0f)
		{
			SoundManager.BGMVolume -= 0.2f;
			m_BGMVolumeSlider.value = SoundManager.BGMVolume;
		}
		
	}

	public void OnClickSEVolumeUpButton()
	{
		if (SoundManager.SEVolume < 1f)
		{
			SoundManager.SEVolume += 0.2f;
			m_SEVolumeSlider.value = SoundManager.SEVolume;
		}
		
	}

	public void OnClickSEVolumeDownButton()
	{
		if (SoundManager.SEVolume > 0f)
		{
			SoundManager.SEVolume -= 0.2f;
			m_SEVolumeSlider.value = SoundManager.SEVolume;
		}
		
	}

	public void OnChangeBGMVolume()
	{
		// Slider change callbacks write the slider value straight to SoundManager, so dragging and
		// the step buttons drive the same volume.
		SoundManager.BGMVolume = m_BGMVolumeSlider.value;
	}

	public void OnChangeSEVolume()
	{
		SoundManager.SEVolume = m_SEVolumeSlider.value;
	}
}
