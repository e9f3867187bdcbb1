/*
 * Plays named audio clips through one music source and five effect sources, all created in Awake
 * on the single live instance. Every public member is static and goes through that instance, so
 * calling one before Awake or after destruction fails. Clips are loaded from Resources on first
 * play and matched by name. Update releases sources whose clip has finished, so PlaySE can reuse
 * them.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
		
	private static SoundManager s_Instance;

	private AudioClip[] m_Clips;
	
	private AudioSource m_BGMAudioSource;

	private AudioSource[] m_SEAudioSource;

	private float m_BGMVolume = 1.0f;
	/// <summary>
	/// Values are clamped to 0..1, so 1.5 is stored as 1.0 and -0.2 as 0. The result is applied to
	/// the music source at once.
	/// </summary>
	public static float BGMVolume{ 
		get{ return s_Instance.m_BGMVolume; } 
		set{ 
			s_Instance.m_BGMVolume = value; 

			if( s_Instance.m_BGMVolume <0.0f)	s_Instance.m_BGMVolume = 0.0f;
			if( s_Instance.m_BGMVolume >1.0f)	s_Instance.m_BGMVolume = 1.0f;

			s_Instance.m_BGMAudioSource.volume = s_Instance.m_BGMVolume;
		} 
	}

	private float m_SEVolume = 1.0f;
	public static float SEVolume{ 
		get{ return s_Instance.m_SEVolume; } 
		set{ 
			s_Instance.m_SEVolume = value; 

			if( s_Instance.m_SEVolume <0.0f)	s_Instance.m_SEVolume = 0.0f;
			if( s_Instance.m_SEVolume >1.0f)	s_Instance.m_SEVolume = 1.0f;

			for(int i=0;i<s_Instance.m_SEAudioSource.Length;i++){
				s_Instance.m_SEAudioSource[i].volume = s_Instance.m_SEVolume;
			}
		} 
	}

	void Awake ()
	{
		if( s_Instance == null ){
			s_Instance = this;
		} else {
			Destroy(this);
			return;
		}
		
		m_BGMAudioSource = gameObject.AddComponent<AudioSource>();

		m_SEAudioSource = new AudioSource[5];
		for (int i = 0; i < m_SEAudioSource.Length; i++) {
			m_SEAudioSource[i] = gameObject.AddComponent<AudioSource>();
		}

	}
	
	void OnDestroy ()
	{
		if( s_Instance == this ){
			s_Instance = null;
		}
	}

	private void Init ()
	{
		// An empty Sounds folder gives an empty, non-null array, so loading is not retried and
		// every later name lookup finds nothing.
		m_Clips = Resources.LoadAll<AudioClip> ("Sounds");
	}

	void Update ()
	{

		// A clip left on a source marks it as busy, and clearing the clip once playback stops
		// frees the source again. A looping music track keeps playing, so it is never cleared
		// here.
		if (m_BGMAudioSource != null && m_BGMAudioSource.clip != null && !m_BGMAudioSource.isPlaying) {
			m_BGMAudioSource.clip = null;
		}

		for(int i=0;i<m_SEAudioSource.Length;i++){
			if( m_SEAudioSource[i] != null && m_SEAudioSource[i].clip != null && !m_SEAudioSource[i].isPlaying ){
				m_SEAudioSource[i].clip = null;
			}
		}


	}

	public static void PlayBGM (string soundName, bool loop = true)
	{

		//初期化
		if(s_Instance.m_Clips == null){
			s_Instance.Init ();
		}

		if (s_Instance.m_Clips == null) {
			return;
		}

		for (int i = 0; i < s_Instance.m_Clips.Length; i++) {

			// An unknown name leaves the current music untouched, because StopBGM only runs after
			// a match.
			if(soundName == s_Instance.m_Clips [i].name ){

				//いまのをごとめる
				StopBGM ();

				s_Instance.m_BGMAudioSource.clip = s_Instance.m_Clips [i];
				s_Instance.m_BGMAudioSource.loop = loop;
				s_Instance.m_BGMAudioSource.volume = s_Instance.m_BGMVolume;

				s_Instance.m_BGMAudioSource.Play ();

				break;
			}

		}
	}

	public static void PlaySE (string soundName)
	{
		//初期化
		if(s_Instance.m_Clips == null){
			s_Instance.Init ();
		}
		
		if (s_Instance.m_Clips == null) {
			return;
		}
		
		for (int i = 0; i < s_Instance.m_Clips.Length; i++) {

			if(soundName == s_Instance.m_Clips [i].name ){

				for(int j=0;j<s_Instance.m_SEAudioSource.Length;j++){

					//なってないやつを探す
					if( s_Instance.m_SEAudioSource[j].clip == null){
						s_Instance.m_SEAudioSource[j].clip = s_Instance.m_Clips [i];
						s_Instance.m_SEAudioSource[j].loop = false;
						s_Instance.m_SEAudioSource[j].volume = s_Instance.m_SEVolume;
						s_Instance.m_SEAudioSource[j].Play ();
						break;
					}

				}

				break;
			}
			
		}

	}

	public static void StopBGM ()
	{
		s_Instance.m_BGMAudioSource.Stop();
		s_Instance.m_BGMAudioSource.clip = null;
	}

	public static void StopSE ()
	{
		for(int i=0;i<s_Instance.m_SEAudioSource.Length;i++){
			s_Instance.m_SEAudioSource[i].Stop();
			s_Instance.m_SEAudioSource[i].clip = null;
		}
	}

	public static string GetPlayBGM ()
	{
		if (s_Instance.m_BGMAudioSource.clip != null && s_Instance.m_BGMAudioSource.isPlaying) {
			return s_Instance.m_BGMAudioSource.clip.name;
		}

		return string.Empty;
	}

	
}
