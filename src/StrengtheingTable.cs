/*
 * Holds a per-level stat table for units. The outer object is built from a header row (ID, name,
 * file name) and then filled through Add with StrengtheingData rows, one per level. Both classes
 * parse tab-separated text in Create and return null on failure. FindNearestData looks up stats
 * for any level.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitStrengtheingTable
{
	public class StrengtheingData
	{
		private int m_Lv;
		private int m_HP;
		private int m_DEF;
		private int m_STR;
		private int m_DEX;
		private int m_SPD;
		private int m_LUC;

		public int Lv { get { return m_Lv; } }
		public int HP { get { return m_HP; } }
		public int DEF { get { return m_DEF; } }
		public int STR { get { return m_STR; } }
		public int DEX { get { return m_DEX; } }
		public int SPD { get { return m_SPD; } }
		public int LUC { get { return m_LUC; } }
		
		private StrengtheingData()
		{
		}
		
		public static StrengtheingData Create(string str)
		{
			StrengtheingData data = new StrengtheingData();
			if(data.Init(str) == true)
			{
				return data;
			}
			
			return null;
		}
		
		/// <summary>
		/// Expects Lv, HP, DEF, STR, DEX, SPD and LUC in that order; a non-numeric field becomes 0,
		/// but fewer than seven fields makes Create return null.
		/// </summary>
		private bool Init(string str)
		{
			try
			{
				string[] values = str.Split("\t".ToCharArray());
				int cou = 0;
				m_Lv = Define.TryInt(values[cou++]);
				m_HP = Define.TryInt(values[cou++]);
				m_DEF = Define.TryInt(values[cou++]);
				m_STR = Define.TryInt(values[cou++]);
				m_DEX = Define.TryInt(values[cou++]);
				m_SPD = Define.TryInt(values[cou++]);
				m_LUC = Define.TryInt(values[cou++]);
			}
			catch (System.Exception e)
			{
				Define.LogError(e);
				return false;
			}
			
			return true;
		}
	}
	
	private uint m_ID;
	private string m_Name;
	private string m_FileName;
	private List<UnitStrengtheingTable.StrengtheingData> m_Datas = new List<UnitStrengtheingTable.StrengtheingData>();

	
	public uint ID { get { return m_ID; } }
	public string Name { get { return m_Name; } }
	public string FileName { get { return m_FileName; } }
	
	private UnitStrengtheingTable()
	{
	}
	
	public static UnitStrengtheingTable Create(string str)
	{
		UnitStrengtheingTable data = new UnitStrengtheingTable();
		if(data.Init(str) == true)
		{
			return data;
		}
		
		return null;
	}
	
	private bool Init(string str)
	{
		try
		{
			string[] values = str.Split("\t".ToCharArray());
			int cou = 0;
			m_ID = uint.Parse(values[cou++]);
			m_Name = values[cou++];
			m_FileName = values[cou++];
		}
		catch (System.Exception e)
		{
			Define.LogError(e);
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// A row for a level already present is dropped, so the first one wins; rows are appended in
	/// call order without sorting.
	/// </summary>
	public void Add(UnitStrengtheingTable.StrengtheingData data)
	{
		UnitStrengtheingTable.StrengtheingData findData = Find(data.Lv);
		if(findData == null)
		{
			m_Datas.Add(data);
		}		
	}
	
	public UnitStrengtheingTable.StrengtheingData Find(int lv)
	{
		for(int i = 0; i < m_Datas.Count; i++)
		{
			if(m_Datas[i].Lv == lv)
			{
				return m_Datas[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the row with the highest level not above lv; because the loop stops at the first
	/// larger level, rows must be added in ascending order. With levels 1, 10 and 20, lv 15 gives
	/// the level-10 row and lv 0 gives null.
	/// </summary>
	public UnitStrengtheingTable.StrengtheingData FindNearestData(int lv)
	{
		UnitStrengtheingTable.StrengtheingData findData = null;
		
		for(int i = 0; i < m_Datas.Count; i++)
		{			
			if(m_Datas[i].Lv <= lv)
			{
				if(findData == null && m_Datas[i].Lv <= lv
					||
					findData != null && findData.Lv <= m_Datas[i].Lv)
				{
					findData = m_Datas[i];
				}
			}else
			{
				break;
			}
		}
		
		return findData;
	}
	
	public void Clear()
	{
		m_Datas.Clear();
	}
}
