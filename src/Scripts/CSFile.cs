/*
 * Reads and writes files under Application.persistentDataPath and encrypts them with CSCipher when
 * CSBaseParam.EncryptionFlag is set and the relative path contains "User/" after its first
 * character. Text and textures missing there are first copied out of Resources, or for text
 * requested through CachingLoad, and then read back through FileRead. The text loaders split
 * content into lines and drop comments and blanks. FileRead returns null on any exception and logs
 * through CSBaseParam.mCSError, and callers treat null as no data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public class CSFile
{
	const string CIPHER_KEY = "VOCADOLCHRONICLE-local-key-12345";
	const string CIPHER_IV = "VOCADOLCHRONICLE-local-iv-123456";
	/// <summary>
	/// Version passed to CachingLoad when a DataFile file is fetched.
	/// </summary>
	const Int32 CACHE_VERSION = 1;

	public CSFile ()
	{
		
	}
	
	/// <summary>
	/// "User/" at index 0 does not trigger encryption: "User/a.txt" is stored plain while
	/// "DataFile/User/a.txt" is encrypted. The parent directory must already exist.
	/// </summary>
	public static void FileWrite ( byte[] bytes, string filename )
	{
		if ( CSBaseParam.EncryptionFlag == true && filename.IndexOf ( "User/" ) > 0 ) {
			//暗号化処理をする場合
			CSCipher csCipher = new CSCipher ( CIPHER_KEY, CIPHER_IV );
			byte[] encryptTextBytes = csCipher.EncryptRJ256 ( bytes );
			
			File.WriteAllBytes ( Application.persistentDataPath + "/" + filename, encryptTextBytes );
		} else {

			File.WriteAllBytes ( Application.persistentDataPath + "/" + filename, bytes );
		}
	}
	
	/// <summary>
	/// Appends to the file: reads it back decrypted, trims trailing zero bytes, joins the new bytes
	/// and encrypts the whole buffer again; for example 2 data bytes followed by 14 zeros give
	/// bytesLen 2, and the new buffer is 2 plus the update length.
	/// </summary>
	public static void FileUpdate ( byte[] updateBytes, string filename )
	{
		if ( CSBaseParam.EncryptionFlag == true && filename.IndexOf ( "User/" ) > 0 ) {
			//暗号化処理をする場合
			CSCipher csCipher = new CSCipher ( CIPHER_KEY, CIPHER_IV );
			byte[] updateEncryptTextBytes = updateBytes;
			
			byte[] bytes = FileRead ( filename );
			Int32 bytesLen = 0;
			byte[] filenameBytes;
			
			// A missing or unreadable file makes the update bytes the whole content.
			if ( bytes == null ) {
				bytesLen = 0;
				filenameBytes = new byte[ updateEncryptTextBytes.Length ];
			} else {
				bytesLen = bytes.Length;
				// 復号化で付いた末尾の0埋めを除く
				while ( bytesLen > 0 && bytes[ bytesLen - 1 ] == 0 ) {
					bytesLen--;
				}
				filenameBytes = new byte[ bytesLen + updateEncryptTextBytes.Length ];
				Array.Copy ( bytes, filenameBytes, bytesLen );
			}
			
			updateEncryptTextBytes.CopyTo ( filenameBytes, bytesLen );
			
			File.WriteAllBytes ( Application.persistentDataPath + "/" + filename, csCipher.EncryptRJ256 ( filenameBytes ) );
		} else {

			// The plain branch appends raw bytes with no trimming.
			byte[] bytes = FileRead ( filename );
			Int32 bytesLen = 0;
			byte[] filenameBytes;
			
			if ( bytes == null ) {
				bytesLen = 0;
				filenameBytes = new byte[ updateBytes.Length ];
			} else {
				bytesLen = bytes.Length;
				filenameBytes = new byte[ bytes.Length + updateBytes.Length ];
				bytes.CopyTo ( filenameBytes, 0 );
			}
			
			updateBytes.CopyTo ( filenameBytes, bytesLen );
			
			File.WriteAllBytes ( Application.persistentDataPath + "/" + filename, filenameBytes );
		}
	}
	
	/// <summary>
	/// Appends to the caller's list without clearing it, skipping "//" lines, empty lines, lone
	/// "\r" and lines that begin with a NUL character.
	/// </summary>
	public static void FileRead ( List<String> readLine, string filePath )
	{
		byte[] readBytes = FileRead ( filePath );
		
		if ( readBytes == null ) {
			return;
		}
		
		string[] splitChar = new string[1];
		splitChar[0] = "\n";
		
		String[] txtFileLines = Encoding.UTF8.GetString ( readBytes ).Split ( splitChar, StringSplitOptions.None );
		
		foreach ( String txtFileLine in txtFileLines )
		{
			if ( txtFileLine.StartsWith ( "//" ) == true ) {
				continue;
			}
			
			if ( txtFileLine.Length == 0 ) {
				continue;
			}
			
			if ( txtFileLine == "\r" ) {
				continue;
			}
			
			// Trailing zero bytes after the last newline decode to a line starting with NUL, and
			// such a line is dropped here.
			if ( txtFileLine[0] == 0 ) { //Error
				continue;
			}

			readLine.Add ( txtFileLine );
		}
	}
	
	/// <summary>
	/// Decrypted bytes are returned as they are, including any zero padding; TextLoadRequest trims
	/// it.
	/// </summary>
	public static byte[] FileRead ( string filePath )
	{
		try {
			byte[] readBytes = File.ReadAllBytes ( Application.persistentDataPath + "/" + filePath );
			
			if ( CSBaseParam.EncryptionFlag == true && filePath.IndexOf ( "User/" ) > 0 ) {
				//復号化処理をする場合
				CSCipher csCipher = new CSCipher ( CIPHER_KEY, CIPHER_IV );
				byte[] decryptTextBytes = csCipher.DecryptRJ256 ( readBytes );
				
				return decryptTextBytes;
			}
			return readBytes;
		} catch ( Exception ) {
			CSBaseParam.mCSError.ErrorMessage( System.Reflection.MethodBase.GetCurrentMethod().Name );
		}
		
		return null;
	}

	public static void TextLoadRequest ( List<string> readLine, string filePath )
	{
		byte[] readBytes = TextLoadRequest ( filePath );

		if ( readBytes == null ) {
			return;
		}

		string[] splitChar = new string[1];
		splitChar[0] = "\n";
		
		String[] txtFileLines = Encoding.UTF8.GetString ( readBytes ).Split ( splitChar, StringSplitOptions.None );
		
		foreach ( String txtFileLine in txtFileLines ) {
			
			if ( txtFileLine.StartsWith ( "//" ) == true ) {
				continue;
			}
			
			if ( txtFileLine.Length == 0 ) {
				continue;
			}
			
			if ( txtFileLine == "\r" ) {
				continue;
			}
			
			if ( txtFileLine[0] == 0 ) { //Error
				continue;
			}
			readLine.Add ( txtFileLine );
		}
	}
	
	/// <summary>
	/// With CreateAtlasFlag set, text is exported from Resources; otherwise a missing file whose
	/// path contains "DataFile/" is requested from the "DataFile" bundle through
	/// CachingSyncLoadRequest, and any other missing path returns null. The bytes then have their
	/// trailing zeros cut: 10 bytes ending in 3 zeros become 7, and all zeros become an empty
	/// array.
	/// </summary>
	public static byte[] TextLoadRequest ( string filePath )
	{
		if ( CSBaseParam.CreateAtlasFlag ) {
			ExportTextResources ( filePath );
		} else {
			//キャッシュ環境から探る
			string checkPath = Application.persistentDataPath + "/" + filePath;

			if ( !File.Exists ( checkPath ) ) {

				string directory = string.Empty;
				
				if (	filePath.IndexOf ( "DataFile/" ) >= 0 )
				{
					directory = "DataFile/";
				} else
				{
					return null;
				}
				
				// Turns "DataFile/" into the bundle name "DataFile".
				directory = directory.Replace ( "/", string.Empty );

				MonoBehaviour  mb          = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol> ();
				CachingLoad    cachingLoad = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad> ();
				cachingLoad.CachingSyncLoadRequest ( directory, CACHE_VERSION, new Dictionary<string, Func<AssetBundle, string, int>> () { { filePath, CachingLoad.CallbackDownLoadRequest } } );
			}
		}
		
		// Reads whatever is on disk now, and gets null if the file is still absent.
		byte[] readBytes = FileRead ( filePath );
		
		if ( readBytes == null ) {
			return null;
		}
		
		Int32 readBytesLength = readBytes.Length;
		Int32 i;
		Int32 readBytesLengthZeroCount = 0;
		
		for ( i = readBytesLength - 1 ; i >= 0 ; i-- ) {
			if ( readBytes[i] != 0 ) {
				break;
			}
			readBytesLengthZeroCount ++;
		}
		
		Array.Resize ( ref readBytes, readBytesLength - readBytesLengthZeroCount );

		return readBytes;
	}
	
	/// <summary>
	/// Exports the image from Resources if needed and decodes it; returns null when the file is
	/// missing or LoadImage fails.
	/// </summary>
	public static Texture2D ImageLoadRequest ( string filePath )
	{
		ExportTextureResources ( filePath );

		byte[] readBytes = FileRead ( filePath );
		byte[] decryptTextBytes = readBytes;
		
		if ( decryptTextBytes == null ) {
			return null;
		}
		
		// LoadImage resizes the 0x0 texture to the image's dimensions.
		Texture2D tex = new Texture2D ( 0, 0, TextureFormat.RGBA4444, false );
		bool readFlag = tex.LoadImage ( decryptTextBytes );
		
		if ( readFlag ) {
			return tex;
		}
		
		return null;
	}
	
	/// <summary>
	/// Appends logData under "Log/" through FileUpdate; Directory.Exists on a file path is false,
	/// so the parent directory is created before writing.
	/// </summary>
	public static void ExportLogFile ( string logData, string fileName ) 
	{
		string filePath = Application.persistentDataPath + "/Log/" + fileName;
		
		if ( !Directory.Exists ( filePath ) ) {
			DirectoryInfo dirInfo = Directory.CreateDirectory ( Path.GetDirectoryName ( filePath ) ) ;
		}
		
		CSFile.FileUpdate( Encoding.UTF8.GetBytes ( logData ), "Log/" + fileName );
	}
	
	/// <summary>
	/// Copies only when no file exists yet, so a file already in persistentDataPath is never
	/// overwritten; the Resources path drops ".bytes", and a missing asset is logged as "No File:".
	/// </summary>
	public static void ExportTextResources ( string filePath )
	{
		string checkPath = Application.persistentDataPath + "/" + filePath;
		
		if ( !File.Exists ( checkPath ) ) {
			
			TextAsset obj = Resources.Load ( filePath.Replace ( ".bytes", string.Empty ) ) as TextAsset;
			
			if ( obj != null ) {
				byte[] sourceBytes = Encoding.UTF8.GetBytes ( obj.text );

				DirectoryInfo dirInfo = Directory.CreateDirectory ( Path.GetDirectoryName ( checkPath ) ) ;

				FileWrite ( sourceBytes, filePath );
				
				Resources.UnloadAsset ( obj );
				sourceBytes = null;
				Resources.UnloadUnusedAssets ();
				GC.Collect();
			} else {
				CSBaseParam.mCSError.ErrorMessage( "No File:" + filePath );
			}
			
		}
	}
	
	/// <summary>
	/// Same flow as ExportTextResources, with the ".png" extension and the texture written as PNG
	/// data.
	/// </summary>
	public static void ExportTextureResources ( string filePath )
	{
		string checkPath = Application.persistentDataPath + "/" + filePath;
		
		if ( !File.Exists ( checkPath ) ) {
			
			Texture2D obj = Resources.Load ( filePath.Replace ( ".png", string.Empty ) ) as Texture2D;
			
			if ( obj != null ) {
				byte[] sourceBytes = obj.EncodeToPNG ();

				DirectoryInfo dirInfo = Directory.CreateDirectory ( Path.GetDirectoryName ( checkPath ) ) ;

				FileWrite ( sourceBytes, filePath );

				Resources.UnloadAsset ( obj );
				sourceBytes = null;
				Resources.UnloadUnusedAssets ();
				GC.Collect();
			} else {
				CSBaseParam.mCSError.ErrorMessage( "No File:" + filePath );
			}
			
		}
	}
	
	
	/// <summary>
	/// Returns a clip only from Resources and only when no file exists at the persistent path;
	/// otherwise it returns null.
	/// </summary>
	public static AudioClip SoundLoadRequest ( string filePath )
	{
		string checkPath = Application.persistentDataPath + "/" + filePath;
		
		if ( !File.Exists ( checkPath ) ) {
			AudioClip obj = Resources.Load ( filePath.Replace ( ".mp3", string.Empty ) ) as AudioClip;

			if ( obj != null ) {
				return obj;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Deletes the file only when it is present.
	/// </summary>
	public static void FileDelete( string filePath )
	{
		string checkPath = Application.persistentDataPath + "/" + filePath;

		if ( File.Exists ( checkPath ) ) {
			File.Delete ( checkPath );
		}

	}

	/// <summary>
	/// Copies recursively and overwrites existing files: "a/x.txt" goes to "b/x.txt", and "a/sub"
	/// is copied into "b/sub" by a nested call.
	/// </summary>
	public static void DirectoryCopy( string sourceDirectory, string destDirectory )
	{
		string sourceDir  = sourceDirectory;
		string destDir    = destDirectory;

		if ( !Directory.Exists ( destDir ) ) {
			Directory.CreateDirectory ( destDir );
		}
		
		if ( destDir [destDir.Length-1] != '/' ) {
			destDir = destDir + '/';
		}

		//ファイルのコピー
		string[] files = Directory.GetFiles ( sourceDir );

		foreach ( string file in files ) {
			File.Copy ( file, destDir + Path.GetFileName ( file ), true );
		}
		
		//ディレクトリのコピー(再帰を使用)
		string[] dirs = Directory.GetDirectories ( sourceDir );
		
		foreach ( string dir in dirs ) {
			DirectoryCopy ( dir, destDir + Path.GetFileName ( dir ) );
		}
		
	}
 
}
