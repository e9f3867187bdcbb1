/*
 * Stores the parameter passed to Setup. PlayStoryEvent runs a coroutine that shows the loading
 * window, hands that parameter to the event story window and waits for its Loading coroutine. It
 * then hides the loading window and shows the story window and its children. Setup has to run
 * first, since m_Params is null until then.
 */
using UnityEngine;
using System.Collections;

public class SearchSceneManager: MonoBehaviour
{
	[SerializeField]
	private GameObject		m_SearchScenObject;
	[SerializeField]
	private GameObject		m_EventStoryObject;

	[SerializeField]
	private EventStoryWindow		m_EventStoryWindow;

    public GameObject m_SearchCamera;
    public GameObject m_EventStoryCamera;

	private SearchSceneParameter	m_Params;

	private void Awake()
	{
	}

	// Use this for initialization
	private void Start()
	{

	}

	// Update is called once per frame
	private void Update()
	{
	}

	public void Setup( SearchSceneParameter init )
	{
		m_Params	=	init;
	}

	public void PlayStoryEvent()
	{
		StartCoroutine( PlayCoroutine() );
	}

	private IEnumerator PlayCoroutine()
	{
		LoadingWindow.Show( "読み込んでいます..." );

		Window.FindWindow<EventStoryWindow>().Show();

		m_EventStoryWindow.Setup( m_Params );

		yield return new WaitForSeconds( 0.1f );

		yield return StartCoroutine( m_EventStoryWindow.Loading() );
		yield return new WaitForSeconds( 0.5f );

		LoadingWindow.Hide();

		yield return new WaitForSeconds( 0.1f );

		m_EventStoryWindow.Show();
		yield return new WaitForSeconds( 0.1f );

		m_EventStoryWindow.ShowChildren();
	}
}
