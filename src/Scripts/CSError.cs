using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class CSError
{
	private Int32 mErrorCount;
	private List<String> mErrorMessage = new List<String>(20);
	private List<String> mErrorTime = new List<String>(20);
	
	public CSError ()
	{
		mErrorCount = 0;
		
		Int32 capacity = mErrorMessage.Capacity;
		
		for ( Int32 i = 0 ; i < capacity ; i++ )
		{
			mErrorMessage.Insert ( i, "-" );
			mErrorTime.Insert ( i, "-" );
		}
	}
	
	public void ErrorMessage ( String message )
	{
		#if UNITY_IPHONE
		return;
		#endif
		
		if ( CSBaseParam.DEBUG_MODE == false ) {
			return;
		}
		
        if ( mErrorCount >= 100000 ) {
		    return;
        }
		mErrorCount ++;

		StackFrame  callStack = new StackFrame ( 1, true );
		
		mErrorMessage.RemoveAt ( mErrorMessage.Capacity - 1 );
		mErrorTime.RemoveAt ( mErrorMessage.Capacity - 1 );
		
		mErrorMessage.Insert ( 0, message );
		mErrorTime.Insert ( 0, DateTime.Now.ToString () + "(" + callStack.GetFileName() + "(L:"+ callStack.GetFileLineNumber() +")/" + callStack.GetMethod().Name + ")" );
	}
	
	public void ErrorMessageGDI ( Int32 startPos )
	{
		GUIStyleState	styleState = new GUIStyleState ();
		GUIStyle		style      = new GUIStyle ();
		Int32 capacity = mErrorMessage.Capacity;
		
		for ( Int32 i = 0 ; i < capacity ; i++ )
		{
			Rect Rext0;
			Rect Rext1;
			
			Rext0 = new Rect( 0 , (i * 40) + startPos, 800 , 20 );
			Rext1 = new Rect( 0 , (i * 40) + 15 + startPos, 800 , 20 );
			
			styleState.textColor = new Color ( 1.0f, 0.0f, 0.0f, 1.0f );
			style.normal = styleState;

			GUI.Label( Rext0, "[" + i.ToString ("D2") + "]" + mErrorTime[i] , style );
			GUI.Label( Rext1, mErrorMessage[i], style  );
		}
	}
}
