/*
 * Keeps page instances under a pool object, keyed by GameObject name, and loads missing pages from
 * Resources under Prefabs/home/. A static registry lets FindPagePool find a pool by type between
 * its Awake and OnDestroy. Start caches pages already present as children. LoadPage first checks
 * the global page list. If one more page would exceed m_MaxCache, it destroys releasable cached
 * pages, then instantiates the prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// ページのプール
public class PagePool : MonoBehaviour
{
	// プールに突っ込んで置く場所
	[SerializeField] GameObject m_Pool = null;

	Dictionary< string , PagePoolPage > m_Caches = new Dictionary<string, PagePoolPage>();

	// キャッシュできる上限数
	[SerializeField] int m_MaxCache = 30;

	// プール内のすべてのページ管理
	static List<PagePool> s_PagePools = new List<PagePool>();
	// 発見
	public static T FindPagePool< T >() where T : PagePool
	{
		for (int i = 0; i < s_PagePools.Count; ++i) {
			if( s_PagePools[i] is T ) {
				return s_PagePools[i] as T;
			}
		}
		return null;
	}

	// Use this for initialization
	protected virtual void Awake()
	{
		s_PagePools.Add( this );
	}

	// Use this for initialization
	protected virtual void Start()
	{
		PagePoolPage[] pages = this.GetComponentsInChildren< PagePoolPage >();
		for (int i = 0; i < pages.Length; ++i) {
			AddPageCache( pages[i] );
		}
	}

	protected virtual void OnDestroy()
	{
		s_PagePools.Remove( this );
	}

	// ページをキャッシュに追加
	public void AddPageCache( PagePoolPage page )
	{
		if( page == null ) {
			return;
		}

		// When two pages share a name, the first one added stays cached.
		if( m_Caches.ContainsKey( page.name ) == false ) {
			m_Caches.Add( page.name , page );
		}
	}

	// カタログからページをロードする
	public virtual bool LoadPage( string prefabName )
	{
		// A page already registered under that name counts as loaded, even if it lies outside this
		// pool.
		if( PagePoolPage.FindPage<PagePoolPage>( prefabName ) != null ) {
			return true;
		}

		// 最大キャッシュ数に達している場合
		if( m_MaxCache < m_Caches.Count + 1 ) {

			string[] keys = m_Caches.Keys.ToArray();
			for (int i = 0; i < keys.Length; ++i) {
				
				// 解放できるなら解放する
				// 今からロードしようとしているページは解放しない
				if( m_Caches[keys[i]].IsRelease() 
					&& keys[i] != prefabName ) {

					GameObject.Destroy( m_Caches[keys[i]].gameObject );
					m_Caches.Remove( keys[i] );

					// Stops once Count + 1 is below the limit: with max 30 and 30 cached, eviction
					// runs until 28 remain or no releasable page is left.
					if( m_Caches.Count + 1 < m_MaxCache ) {
						break;
					}
				}
			}
		}

		return LoadPrefab( "Prefabs/home/" , prefabName );
	}

	// プレハブをロードする
	protected bool LoadPrefab( string path , string prefabName )
	{
		if( m_Caches.ContainsKey( prefabName ) ) {
			return true;
		}

		GameObject prefabInst = (GameObject)GameObject.Instantiate( Resources.Load( path + prefabName ) );
		PagePoolPage page = prefabInst.GetComponent< PagePoolPage >();
		if( page != null ) {
			// Naming the page after the prefab lets later cache and FindPage lookups match it.
			page.name = prefabName;
			page.transform.SetParent( m_Pool.transform );
			page.transform.localScale = Vector3.one;
			m_Caches.Add( prefabName , page );
		}else {
			GameObject.Destroy( prefabInst );
			return false;
		}

		return true;
	}
}
