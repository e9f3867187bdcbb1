/*
 * Home-scene page that reports it can be released only while none of its listed windows is shown;
 * AutoAttachWindow fills that list from this object's own and child Window components.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// ホームシーンのページ 

public class HomePage : PagePoolPage 
{
	// 管轄下の Window
	[SerializeField] Window[] m_Windows = null;

	public override bool IsRelease()
	{
		// With no list set, the page always counts as releasable.
		if(m_Windows == null) 
			return true;

		for (int i = 0; i < m_Windows.Length; ++i ) {
			if( m_Windows[i] == null ) continue;

			if (m_Windows[i].IsShowed) {
				return false;
			}
		}

		return true;
	}

	// アタッチしている Window を自動で設定
	[ContextMenu("AutoAttachWindow")]
	public void AutoAttachWindow()
	{
		List<Window> windows = new List<Window>();

		Window[] components = this.GetComponents<Window>();
		for (int i = 0; i < components.Length; ++i) {
			if( windows.Contains( components[i] ) == false ) {
				windows.Add( components[i] );
			}
		}

		// GetComponentsInChildren also returns this object's own windows, so the Contains check
		// keeps each one once.
		components = this.GetComponentsInChildren<Window>();
		for (int i = 0; i < components.Length; ++i) {
			if( windows.Contains( components[i] ) == false ) {
				windows.Add( components[i] );
			}
		}

		m_Windows = windows.ToArray();
	}
}
