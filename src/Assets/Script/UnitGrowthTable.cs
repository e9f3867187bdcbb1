using UnityEngine;

public class UnitGrowthTable {
	
	/// <summary>
	/// テーブルID
	/// </summary>
	private uint m_ID = 0;
	/// <summary>
	/// テーブル名
	/// </summary>
	private string m_TableName = null;
	
	/// <summary>
	/// Private, so tables are only created from inside this class.
	/// </summary>
	private UnitGrowthTable() {
	}
	
	/// <summary>
	/// Growth values for one level; every field starts at zero and is set through its property.
	/// </summary>
	public class UnitGrowth {
		private int m_Lv = 0;
		/// <summary>
		/// Hp
		/// </summary>
		private int m_HP = 0;
		/// <summary>
		/// DEF
		/// </summary>
		private int m_DEF = 0;
		/// <summary>
		/// STR
		/// </summary>
		private int m_STR = 0;
		/// <summary>
		/// DEX
		/// </summary>
		private int m_DEX = 0;
		private int m_LUC = 0;
		
		public UnitGrowth() {
		}
		
		public int Lv {
			get { return m_Lv; }
			set { m_Lv = value; }
		}
		
		public int DEF {
			get { return m_DEF; }
			set { m_DEF = value; }
		}
		
		public int STR {
			get { return m_STR; }
			set { m_STR = value; }
		}
		
		public int DEX {
			get { return m_DEX; }
			set { m_DEX = value; }
		}

		public int LUC {
			get { return m_LUC; }
			set { m_LUC = value; }
		}
	}
}
