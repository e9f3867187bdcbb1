/*
 * Loads and saves user settings as tab-separated key and value lines, where each key is the name
 * of a UserConfigType member.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

//--------------------------------------------------
//! @brief ユーザ設定情報
public class UserConfigInfo
{
	public UserConfigInfo()
	{
	}

	//! 設定情報生成
	public int CreateUserConfigInfo(Dictionary<UserConfigType, string> userConfigInfo, string filename)
	{
		List<string> userConfigInfoText = new List<string>();
		CSFile.TextLoadRequest(userConfigInfoText, filename);
		int length = userConfigInfoText.Count;

		int i;
		for (i = 0; i < length; ++i)
		{
			string[] stArrayData					= userConfigInfoText[i].Split('\t');
			// An unknown key name throws; a repeated key keeps the last value, and the returned
			// count is the number of lines read.
			UserConfigType key						= (UserConfigType)System.Enum.Parse(typeof(UserConfigType), stArrayData[0]);
			userConfigInfo[key]						= stArrayData[1];
		}
		return i;
	}

	//! 設定情報保存
	public void SaveUserConfigInfo(Dictionary<UserConfigType, string> userConfigInfo, string filename)
	{
		string str		= string.Empty;
		foreach(KeyValuePair<UserConfigType, string> user in userConfigInfo)
		{
			str			+= user.Key.ToString() + "\t";
			str			+= user.Value.ToString() + "\n";
		}
		// Writes one line per entry in the dictionary's enumeration order, in the format the
		// loader reads back.
		CSFile.FileWrite(Encoding.UTF8.GetBytes(str), filename);
	}
}
