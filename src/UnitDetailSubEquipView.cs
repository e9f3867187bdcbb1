/*
 * Sets up one SubEquipListItem per sub equipment and hides leftover items; a null array leaves all
 * items as they were.
 */
using UnityEngine;

public class UnitDetailSubEquipView : MonoBehaviour 
{
	[SerializeField] private SubEquipListItem[] m_Items;
	
	public void Setup(PlayData.EquipData[] subEquips)
	{
		if ( subEquips == null ) return;
		
		for(int i = 0; i < m_Items.Length; i++)
		{
			if(i < subEquips.Length)
			{
				m_Items[i].Setup(subEquips[i]);
				m_Items[i].gameObject.SetActive(true);
			}else
			{
				m_Items[i].gameObject.SetActive(false);
			}
		}
	}
}
