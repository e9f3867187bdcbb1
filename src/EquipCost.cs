/*
 * Parses a tab-separated row into an upgrade cost entry: ID, a type read as a plain integer, a
 * level defaulting to 1, then four coin amounts. Init returns true even after an exception, so
 * Create always returns an object, and fields past the end of a short row keep their initial
 * values.
 */
using UnityEngine;

/// <summary>
/// 装備強化にいるコイン量
/// </summary>
public class EquipCost {

	private uint m_UniqeID;
	private Define.EQUIP_TYPE m_Type;
	private int m_Lv;

	private int[] m_CostCoints = new int[4];

	private EquipCost(){
	}

	public uint UniqeID{get{return m_UniqeID;}}
	public Define.EQUIP_TYPE Type{get{ return m_Type; }}
	public int Lv{get{ return m_Lv; }}
	public int[] CostCoins{ get { return m_CostCoints; } }

	public static EquipCost Create(string str){
		EquipCost temp = new EquipCost ();
		if (temp.Init (str)) {
			return temp;
		} else {
			return null;
		}
	}

	private bool Init(string str){
		try{
			
			string[] strs = str.Split("\t".ToCharArray());
			
			int index = 0;

			m_UniqeID = Define.TryUint(strs[index++],0);
			m_Type = (Define.EQUIP_TYPE)Define.TryInt(strs[index++],0);
			m_Lv = Define.TryInt(strs[index++],1);

			for(int i = 0; i < m_CostCoints.Length;i++){
				m_CostCoints[i] = Define.TryInt(strs[index++],0);
			}

		} catch (System.Exception e){
			Debug.Log ("<color=red>" + e.Message + "</color>");
		}



		return true;
	}
}
