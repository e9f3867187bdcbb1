/*
 * Turns one tab-separated data row into a read-only equipment record. Create builds an instance
 * and returns it only if Init parses every column; otherwise it returns null. Init reads columns
 * in a fixed order and splits colon-separated sub-lists for attributes and sale coins. It resolves
 * skill IDs through App.Instance, so that instance must exist when rows are parsed. The sale coin
 * array is the only field that can be replaced later.
 */
using UnityEngine;

public class Equip {

	/// <summary>
	/// 変更禁止
	/// </summary>
	private uint m_EquipID;

	private string m_Name;

	private int m_Lv;//装備Lv

	private Define.ATTRIBUTE[] m_Attributes;//装備の属性　装備すると攻撃を属性付与する


	private Define.EQUIP_TYPE m_Type;//装備品の種類

	private Define.RARITY m_Rarity;//レアリティ

	private int m_HP;

	private int m_DEF;

	private int m_STR;

	private int m_DEX;

	private int m_SPD;

	private int m_LUC;

	private uint m_SkillID;//固有装備スキルID

	private uint m_SpecialSkillID;//特殊スキル

	private string m_Command;//コマンド名

	private int m_Weight;//装備重量

	private string m_Description;//装備説明文

	private Skill m_Skill;//スキル

	private SpecialSkill m_SpecialSkill;

	private int[] m_SaleCoins = new int[6];

	private Equip(){
	}

	#region プロパティ

	public uint ID{get{return m_EquipID;}}

	public string Name{get{return m_Name;}}

	public int Lv{get{return m_Lv;}}

	public Define.ATTRIBUTE[] Attributes{get{ return m_Attributes; }}

	public Define.EQUIP_TYPE Type{ get { return m_Type;	} }

	public Define.RARITY Rarity{ get{return m_Rarity;} }

	public int HP{ get{ return m_HP; } }

	public int DEF{ get{return m_DEF;} }

	public int STR { get{return m_STR;} }

	public int DEX { get { return m_DEX;} }

	public int SPD { get { return m_SPD; } }

	public int LUC { get {return m_LUC;} }

	public uint SkillID{ get{return m_SkillID;} }

	public uint SpecialSkillID{ get{return m_SpecialSkillID;} }
	/// <summary>
	/// The getter hands out the internal array itself, so a change made through it is seen by every
	/// holder of this Equip.
	/// </summary>
	public int[] SaleCoins{ 
		get{return m_SaleCoins;} 
		set{ 
		//装備更新時には再設定
			m_SaleCoins = value;
		}
	}

	public int Weight{ get{return m_Weight;} }

	public string Description{ get{ return m_Description;} }

	public Skill Skill{ get{ return m_Skill; } }
	public SpecialSkill SpecialSkill{ get { return m_SpecialSkill; } }


	#endregion

	/// <summary>
	/// A malformed row gives null rather than an exception, so callers must check the result.
	/// </summary>
	public static Equip Create(string equipString){

		Equip temp = new Equip ();
		if (temp.Init (equipString)) {
			return temp;
		} else {
			return null;
		}


	}

	private bool Init(string equipString){

		try {

			// A missing column makes strs[index++] throw IndexOutOfRangeException, which the catch
			// below logs before Init returns false.
			string[] strs = equipString.Split("\t".ToCharArray ());

			int index = 0;

			m_EquipID = Define.TryUint(strs[index++],0);
			m_Name = strs[index++];
			m_Lv = Define.TryInt(strs[index++],1);

			// A cell such as "1:3" yields two attributes, and a cell with no colon yields one.
			string[] attribs = strs[index++].Split(":".ToCharArray());
			m_Attributes = new Define.ATTRIBUTE[attribs.Length];
			for(int i=0;i<attribs.Length;i++){
				m_Attributes[i] = Define.AttributeStr(attribs[i]);
			}

			m_Rarity = (Define.RARITY)Define.TryInt(strs[index++],0);
			m_Type = Define.EquipTypeStr(strs[index++]);

			m_HP = Define.TryInt(strs[index++],0);
			m_DEF = Define.TryInt(strs[index++],0);
			m_STR = Define.TryInt(strs[index++],0);
			m_DEX = Define.TryInt(strs[index++],0);
			m_SPD = Define.TryInt(strs[index++],0);
			m_LUC = Define.TryInt(strs[index++],0);



			// When the cell is not a valid uint, TryParse sets the ID to 0 and the skill reference
			// stays null.
			if(uint.TryParse (strs[index++],out m_SpecialSkillID)){
				m_SpecialSkill = App.Instance.FindSpecialSkill (m_SpecialSkillID);
			}
		
			if( uint.TryParse (strs[index++],out m_SkillID)){
				m_Skill = App.Instance.FindSkill (m_SkillID);
			}


			string[] moneys = strs[index++].Split(":".ToCharArray());

			
			// Exactly six values are read. A cell with fewer parts throws and rejects the whole
			// row, while extra parts are ignored.
			for (int i = 0; i < 6; i++) {
				m_SaleCoins[i] = Define.TryInt(moneys[i], 0);
			}


			// One column is skipped without being read, so the weight comes from the column after
			// the coin list.
			index++;
			m_Weight = Define.TryInt(strs[index++],0);
			m_Description = strs[index++];


		} catch(System.Exception e) {
		
			Define.LogError (e);

			return false;
		}
	return true;
	}
}
