/*
 * Sends form-encoded requests to the game server and reads the reply. The constructor joins the
 * parameters into one string, encrypts it, optionally attaches a zip file and starts the WWW
 * request, and the properties then report progress, errors and the body. NullCheckable lets its
 * instances, and those of derived types, be used directly in if tests as a non-null check.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using VOCADOL;
using Ionic.Zip;

/// <summary>
/// ヌルチェッカブル
/// </summary>
public class NullCheckable
{
	/// <summary>
	/// 暗黙的なboolの変換に上書き
	/// </summary>
	static
	public implicit operator bool( NullCheckable o )
	{
		return o == null ? false : true;
	}
}

/// <summary>
/// WWWのAPI
/// </summary>
public class WWWApi : IDisposable
{
	/// <summary>
	/// WWWのWK
	/// </summary>
	WWW m_www;



	/// <summary>
	/// コンストラクタ
	/// </summary>
	public WWWApi( string api, string function, string[] parameters, string zipFileName=null )
	{
		try
		{
			var form = new WWWForm();
			string data = string.Empty;
			if( parameters != null )
			{
				// Parameters are joined with "::", and any "::" inside a value becomes full-width
				// colons so the separator stays unambiguous: ["a", "b::c"] gives "a::b：：c". A null
				// element throws, which the catch below turns into a failed request.
				for( int i = 0; i < parameters.Length; ++ i )
				{
					if( i != 0 ) data +="::";
					data += parameters[ i ].Replace( "::", "：：" );
				}
			}
			form.AddField( string.Empty, string.Empty );
			if( !string.IsNullOrEmpty( function ) )
			{
				form.AddField( "function", function );
			}
			// With no parameters, data stays empty, so nothing is encrypted and no data field is
			// sent.
			if( !string.IsNullOrEmpty( data ) )
			{
				CSCipher cipher = new CSCipher( GameSettings.Instance.CipherKey, GameSettings.Instance.CipherIV );
				data = cipher.EncryptRJ256( data );
				form.AddField( "data", data );
			}
			if( !string.IsNullOrEmpty( zipFileName ) )
			{
				form.AddBinaryData( "file", File.ReadAllBytes( zipFileName ), Path.GetFileName( zipFileName ), "application/octet-stream" );
			}
			m_www = new WWW( GameSettings.Instance.ServerURL + "api/" + api, form.data, form.headers );



		}
		catch
		{
			// A null m_www is how construction failure is reported: IsDone stays false, IsError is
			// true and Error returns "error".
			m_www = null;
		}
	}

	/// <summary>
	/// 廃棄
	/// </summary>
	public void Dispose()
	{
		// Only drops the reference, after which the object reports IsError and never IsDone.
		m_www = null;
	}



	/// <summary>
	/// 動作完了フラグ
	/// </summary>
	public bool IsDone
	{
		get
		{
			if( m_www == null ) return false;
			return m_www.isDone;
		}
	}

	/// <summary>
	/// エラーフラグ
	/// </summary>
	public bool IsError
	{
		get
		{
			if( m_www == null ) return true;
			return !string.IsNullOrEmpty( m_www.error );
		}
	}

	/// <summary>
	/// エラーメッセージ
	/// </summary>
	public string Error
	{
		get
		{
			if( !IsError ) return string.Empty;
			if( m_www == null ) return "error";
			return m_www.error;
		}
	}



	/// <summary>
	/// 受け取ったデータ
	/// </summary>
	public Dictionary<string, string> RecieveData
	{
		get
		{
			if( !IsDone ) return null;

			// Bodies of 256 bytes or more give null here; RecieveStringData and RawData still
			// return them.
			if( m_www.bytes.Length < 256 ) return RecieveStringData;
			return null;
		}
	}

	/// <summary>
	/// 受け取ったデータ(文字列)
	/// </summary>
	public Dictionary<string, string> RecieveStringData
	{
		get
		{
			if( !IsDone ) return null;

			// A flat parser rather than a JSON reader. Braces and quotes are removed, the text is
			// split on commas, and each piece splits at its first colon, so
			// {"status":"0","msg":"a:b"} gives status=0 and msg=a:b. Commas inside values split
			// them apart, pieces without a colon are skipped, and a repeated key makes Add throw.
			string txt = Encoding.UTF8.GetString( m_www.bytes );
			txt = txt.Replace( "{", string.Empty );
			txt = txt.Replace( "\"", string.Empty );
			txt = txt.Replace( "}", string.Empty );
			string[] splitedTexts = txt.Split( ",".ToCharArray() );
			Dictionary<string, string> result = new Dictionary<string, string>();
			for( int i = 0; i < splitedTexts.Length; i ++ )
			{
				int seperatorCharIndex = splitedTexts[ i ].IndexOf( ":" );
				if( seperatorCharIndex < 0 ) continue;
				string key = splitedTexts[ i ].Substring( 0, seperatorCharIndex );
				string value = splitedTexts[ i ].Substring( seperatorCharIndex+1 );

				result.Add( key, value );
			}
			return result;
		}
	}

	/// <summary>
	/// 受け取ったデータ(バイナリ)
	/// </summary>
	public byte[] RawData
	{
		get
		{
			if( !IsDone ) return null;
			return m_www.bytes;
		}
	}

	/// <summary>
	/// サイズ
	/// </summary>
	public int Size
	{
		get
		{
			// -1 means the request has not finished or never started.
			if( !IsDone ) return -1;
			return m_www.size;
		}
	}
}
