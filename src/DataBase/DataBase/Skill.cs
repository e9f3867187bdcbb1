/*
 * Skill record built by Create from one line delimited by Define.SPLIT_CHAR_TAB; the private
 * constructor leaves Create as the only way to make one. Init reads ID, name, description and
 * seven stat values, in that column order. It has no exception handling and always returns true.
 * As a result, Create never returns null, and a line with too few columns throws out to the
 * caller. Turn is the only writable property.
 */
using UnityEngine;

public class Skill
{

    private uint m_ID;
    private string m_Name;
    private string m_SkillType;
    private string m_SkillTypeB;
    private string m_Target;
    private int m_Turn;
    private float m_HP;
    private float m_DEF;
    private float m_STR;
    private float m_DEX;
    private float m_SPD;
    private float m_LUC;
    private float m_Critical;
    private string m_Description;

    private Skill()
    {

    }

    public string Name
    {
        get { return m_Name; }
    }

    public string Description
    {
        get { return m_Description; }
    }

    public int Turn
    {
        get { return m_Turn; }
        set { m_Turn = value; }
    }

    public float HP
    {
        get { return m_HP; }
    }

    public float DEF
    {
        get { return m_DEF; }
    }

    public float STR
    {
        get { return m_STR; }
    }

    public float DEX
    {
        get { return m_DEX; }
    }

    public float SPD
    {
        get { return m_SPD; }
    }

    public float LUC
    {
        get { return m_LUC; }
    }

    public float Critical
    {
        get { return m_Critical; }
    }

    public uint ID
    {
        get { return m_ID; }
    }

    static public Skill Create(string skillString)
    {
        Skill skill = new Skill();

        if (skill.Init(skillString))
            return skill;

        return null;
    }

    private bool Init(string skillString)
    {
        // Columns beyond the tenth are ignored.
        string[] strs = skillString.Split(Define.SPLIT_CHAR_TAB);
        int index = 0;

        m_ID = Define.TryUint(strs[index++], 0);
        m_Name = strs[index++];
        m_Description = strs[index++];
	
		m_HP		=	Define.TryFloat( strs[index++] );
		m_DEF		=	Define.TryFloat( strs[index++] );
		m_STR		=	Define.TryFloat( strs[index++] );
		m_DEX		=	Define.TryFloat( strs[index++] );
		m_SPD		=	Define.TryFloat( strs[index++] );
		m_LUC		=	Define.TryFloat( strs[index++] );
		m_Critical	=	Define.TryFloat( strs[index++] );

        return true;
    }
}
