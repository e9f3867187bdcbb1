/*
 * Special skill record built by Create from one line delimited by Define.SPLIT_CHAR_TAB. If
 * parsing throws, for example on a null line or too few columns, Create logs the exception and
 * returns null. Columns are read as ID, name, description, effect turns, charge turns, damage,
 * seven stat values and target. Two lists split by Define.SPLIT_CHAR_COMMA follow, for attributes
 * and equip types, and any later columns are ignored. Every property is read-only once Init has
 * run.
 */
using System;

public class SpecialSkill
{
	private UInt32							m_ID;
	private string							m_Name;
	private string							m_Description;

	private float							m_HP;
	private float							m_DEF;
	private float							m_STR;
	private float 							m_DEX;
	private float 							m_SPD;
	private float							m_LUC;
	private float							m_Critical;

	private float 							m_Damage;
	private int   							m_EffectTurn	=	0;
	private int								m_ChageTurn		=	0;

	private Define.SKILL_TARGET				m_Target;
	private Define.ATTRIBUTE[]				m_Attributes;
	private Define.EQUIP_TYPE[]				m_EquipTypes;

	public UInt32 ID{ get{ return m_ID;} }
	public string Name{ get{ return m_Name;} }
	public string Description{ get{ return m_Description;} }
	public float  HP{ get{ return m_HP;} }
	public float  DEF{ get{ return m_DEF;} }
	public float  STR{ get{ return m_STR;} }
	public float  DEX{ get{ return m_DEX;} }
	public float  SPD{ get{ return m_SPD;} }
	public float  LUC{ get{ return m_LUC;} }
	public float  Critical{ get{ return m_Critical;} }

	public int   EffectTurn{ get{ return m_EffectTurn;} }
	public int   ChageTurn{ get{ return m_ChageTurn;} }
	
	public float 							Damage{ get{ return m_Damage; } }
	public Define.SKILL_TARGET				Target{ get{ return m_Target; } }
	public Define.ATTRIBUTE[]				Attributes{ get{ return m_Attributes;} }
	public Define.EQUIP_TYPE[]				EquipTypes{ get{ return m_EquipTypes;} }

	private SpecialSkill()
	{}

	static public SpecialSkill Create( string str )
	{
		SpecialSkill			skill	=	new SpecialSkill();

		if( skill.Init( str ) ) { 
			return skill;
		}

		return null;
	}

	private bool Init( string source )
	{
		try
		{
			string[]	strs	=	source.Split( Define.SPLIT_CHAR_TAB );
			int c = 0;
			m_ID			=	Define.TryUint(strs[c++], 0u);
			m_Name			=	strs[c++];
			m_Description	=	strs[c++];
			
			m_EffectTurn	=	Define.TryInt(strs[c++]);
			m_ChageTurn		=	Define.TryInt(strs[c++]);
			m_Damage		=	Define.TryFloat( strs[c++] );
			
			
			m_HP		=	Define.TryFloat( strs[c++] );
			m_DEF		=	Define.TryFloat( strs[c++] );
			m_STR		=	Define.TryFloat( strs[c++] );
			m_DEX		=	Define.TryFloat( strs[c++] );
			m_SPD		=	Define.TryFloat( strs[c++] );
			m_LUC		=	Define.TryFloat( strs[c++] );
			m_Critical	=	Define.TryFloat( strs[c++] );

			// This enum cast and the ones below do not validate, so unlisted numbers are kept.
			m_Target	=	(Define.SKILL_TARGET)Define.TryInt( strs[c++] );

			// Each list gets one element per entry: for example, a column holding the entries 1
			// and 3 yields two attributes, cast from 1 and 3.
			var		attributeStrs	=	strs[c++].Split( Define.SPLIT_CHAR_COMMA );
			m_Attributes	=	new Define.ATTRIBUTE[ attributeStrs.Length ];
			for( int i = 0; i < attributeStrs.Length; i++ ) {
				m_Attributes[i]		=	(Define.ATTRIBUTE)Define.TryInt( attributeStrs[i] );
			}

			// The split array variable is reused for the equip type column.
			attributeStrs	=	strs[c++].Split( Define.SPLIT_CHAR_COMMA );
			m_EquipTypes	=	new Define.EQUIP_TYPE[ attributeStrs.Length ];
			for( int i = 0; i < attributeStrs.Length; i++ ) {
				m_EquipTypes[i]		=	(Define.EQUIP_TYPE)Define.TryInt( attributeStrs[i] );
			}
		}
		catch ( Exception e )
		{
			Define.LogError( e );
			return false;
		}
		
		return true;
	}
}
