/*
 * Base page type that registers each instance in a static list from Awake until OnDestroy, so
 * pages can be found by type or by GameObject name, the first match winning. IsRelease defaults to
 * true, so pools may evict plain pages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// ページ
public class PagePoolPage : MonoBehaviour 
{
	private static List< PagePoolPage > s_Pages = new List<PagePoolPage>();
	public static T FindPage< T >() where T : PagePoolPage
	{
		for (int i = 0; i < s_Pages.Count; ++i) {
			if( s_Pages[i] is T ) {
				return s_Pages[i] as T;
			}
		}
		return null;
	}
	public static T FindPage< T >( string pageName ) where T : PagePoolPage
	{
		for (int i = 0; i < s_Pages.Count; ++i) {
			if( s_Pages[i].name == pageName ) {
				return s_Pages[i] as T;
			}
		}
		return null;
	}
	
	public virtual bool IsRelease()
	{
		return true;
	}

	protected virtual void Awake () 
	{
		if (!s_Pages.Contains (this)) {
			s_Pages.Add (this);
		}
	}

	protected virtual void OnDestroy () 
	{
		s_Pages.Remove (this);
	}
}
