/*
 * Builds a read-only character profile from one tab-separated row; Create returns null when the
 * row can't be parsed, so callers must check for null.
 */
using UnityEngine;

public class Profile
{		
	private uint m_ID;
	private string m_Name;
	private string m_NameRuby;
	private string m_NicName;
	private string m_ProfileText;
	
	public uint ID {get{return m_ID;}}
	public string Name {get{return m_Name;}}
	public string NameRuby {get{return m_NameRuby;}}
	public string NicName {get{return m_NicName;}}
	public string ProfileText {get{return m_ProfileText;}}
	
	private Profile()
	{
	}
	
	public static Profile Create(string str)
	{
		Profile data = new Profile();
		if(data.Init(str) == true)
		{
			return data;
		}
		
		return null;
	}
	
	/// <summary>
	/// Fields are read as ID, name, ruby, nickname, then optional text; a non-numeric ID or fewer
	/// than four fields is logged and gives false.
	/// </summary>
	private bool Init(string str)
	{
		try
		{
			string[] values = str.Split("\t".ToCharArray());
			int cou = 0;
			m_ID = uint.Parse(values[cou++]);
			m_Name = values[cou++];
			m_NameRuby = values[cou++];
			m_NicName = values[cou++];
			if(cou < values.Length)
			{//テキストが空の物があってここではまる
				// Literal backslash-n pairs become CRLF line breaks.
				m_ProfileText = values[cou++].Replace("\\n", "\r\n");
			}
		}
		catch (System.Exception e)
		{
			Define.LogError(e);
			return false;
		}
		
		return true;
	}
}
