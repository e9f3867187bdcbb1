/*
 * A singleton component whose Awake reads the Resources text asset "GameSettings" and, for each
 * Key=Value line, sets the public field named by the key through reflection. Enum fields are
 * parsed by name, and every other field type goes through Convert.ChangeType.
 */
using System;
using UnityEngine;

namespace VOCADOL
{
	/// <summary>
	/// ゲーム設定（Resources/GameSettings.txt の Key=Value 行を読み込む）
	/// </summary>
	public class GameSettings : MonoBehaviour
	{
		/// <summary>
		/// アセットバンドルのサーバー
		/// </summary>
		public enum ASSETBUNDLES_SERVER
		{
			PRODUCTION_SERVER,
			TEST_SERVER,
		}

		private static GameSettings s_Instance;
		public static GameSettings Instance { get { return s_Instance; } }

		public string CipherKey;			// 暗号キー（32バイト）
		public string CipherIV;				// 暗号IV（32バイト）
		public string Version;				// バージョン
		public int Revision;				// リビジョン
		public string ServerURL;			// APIサーバー
		public string ProductionServerURL;	// 本番アセットバンドルサーバー
		public string TestServerURL;		// テストアセットバンドルサーバー
		public ASSETBUNDLES_SERVER ServerType;
		public bool IsUseResources;			// アセットバンドルの代わりにResourcesを使う
		public bool IsDebugMode;
		public bool UseSoomla;

		void Awake()
		{
			s_Instance = this;

			TextAsset settings = Resources.Load<TextAsset>("GameSettings");
			// Splitting on both CR and LF with RemoveEmptyEntries handles either line ending and
			// drops blank lines.
			string[] lines = settings.text.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < lines.Length; i++)
			{
				int index = lines[i].IndexOf('=');
				// Lines starting with # or lacking '=' are skipped; only the first '=' splits, so
				// a value may itself contain '='.
				if (lines[i].IndexOf("#") == 0 || index < 0) continue;

				// GetField by name finds only public fields, so keys matching no field are
				// ignored.
				var field = GetType().GetField(lines[i].Substring(0, index).Trim());
				if (field == null) continue;	// 他ゲームの設定行
				string value = lines[i].Substring(index + 1).Trim();
				// A value that cannot be parsed or converted throws, and the remaining lines are
				// not read.
				field.SetValue(this, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value) : Convert.ChangeType(value, field.FieldType));
			}
		}

		void OnDestroy()
		{
			// Cleared only if this is still the registered instance, so destroying an older copy
			// keeps a newer one.
			if (s_Instance == this)
			{
				s_Instance = null;
			}
		}
	}
}
