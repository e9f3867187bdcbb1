/*
 * One row of the shop list. Setup (normal items) or SetupCoinMode (coin packs) fills the labels
 * and icon from a ShopItem and stores a target object and method name. The buy button then passes
 * this row to that method through SendMessage. Team expansion items show a sold-out label and lose
 * their button collider once the player's slot count reaches its maximum, checked at setup and
 * again every frame. OnDisable clears the item and target, so a reused row needs setup again
 * before its button is pressed.
 */
using UnityEngine;

public class ShopListItem : MonoBehaviour
{	
	[SerializeField]
	private	UILabel		m_NameLabel;
	[SerializeField]
	private	UISprite	m_IconSprite;
	[SerializeField]
	private	UILabel		m_BuyCountLabel;
	[SerializeField]
	private	UILabel		m_PriceLabel;
	[SerializeField]
	private	UILabel		m_BuyButtonLabel;
	[SerializeField]
	private	UIButton	m_BuyButton;

    private ShopItem		m_ShopItem;
    private MonoBehaviour	m_NotifyTarget;
    private string			m_NotifyMethod;

    public ShopItem ShopItem
    { get { return m_ShopItem; } }

    public void Setup(ShopItem shopItem, MonoBehaviour notifyTarget, string notifyMethod)
    {
        m_ShopItem = shopItem;

        // A null item leaves the labels, target and method from an earlier setup untouched.
        if (m_ShopItem != null)
        {
			m_NotifyTarget	= notifyTarget;
			m_NotifyMethod	= notifyMethod;

			m_NameLabel.text	= m_ShopItem.Name;
			// The icon sprite name is built from the item ID: for example, ItemID 12 gives
			// "item_12".
			m_IconSprite.spriteName = "item_" + m_ShopItem.ItemID;
            m_PriceLabel.text = "x" + m_ShopItem.Price;
			if (shopItem.Category == ShopItem.ProductCategory.TeamExpansion) {
				if (shopItem.ItemID == Define.TEAM_OP_SLOT_ID && App.Instance.PlayData.TeamSlotOperation >= Define.OP_TEAM_MAX_COUNT) {
					m_BuyButtonLabel.text = "売り切れ";
					m_BuyButton.GetComponent<BoxCollider2D>().enabled = false;
					m_BuyButton.GetComponent<BoxCollider2D>().enabled = false;
				} else if (shopItem.ItemID == Define.TEAM_EX_SLOT_ID && App.Instance.PlayData.TeamSlotExpedition >= Define.EX_TEAM_MAX_COUNT) {
					m_BuyButtonLabel.text = "売り切れ";
					m_BuyButton.GetComponent<BoxCollider2D>().enabled = false;
					m_BuyButton.GetComponent<BoxCollider2D>().enabled = false;
				}
			}
			// Count and its suffix are joined as text: for example, Count 5 and CountStr "pcs"
			// give "5pcs".
			m_BuyCountLabel.text = string.Empty + shopItem.Count + shopItem.CountStr;
		}
    }

    public void SetupCoinMode(ShopItem shopItem, MonoBehaviour notiyfyTarget, string notifyMethod)
    {
        m_ShopItem			= shopItem;

        if (m_ShopItem != null)
        {
            m_NotifyTarget	= notiyfyTarget;
            m_NotifyMethod	= notifyMethod;

			// Coin mode puts the count into the name and shows the price after a yen sign: for
			// example, name "Coin", Count 10 and an empty CountStr give "Coinx10".
			m_NameLabel.text	= m_ShopItem.Name + "x" + m_ShopItem.Count + m_ShopItem.CountStr;
			m_IconSprite.spriteName	= "item_"+m_ShopItem.ItemID;
			m_PriceLabel.text	= "￥" + m_ShopItem.Price;
        }
    }

    void OnDisable()
    {
        m_ShopItem			= null;
        m_NotifyTarget		= null;
        m_NotifyMethod		= string.Empty;
    }

    public void OnClickBuyButton()
    {
        m_NotifyTarget.SendMessage( m_NotifyMethod, this );
    }

	public void Update()
	{
		if (m_ShopItem != null && m_ShopItem.Category == ShopItem.ProductCategory.TeamExpansion) {
			if (m_ShopItem.ItemID == Define.TEAM_OP_SLOT_ID && App.Instance.PlayData.TeamSlotOperation >= Define.OP_TEAM_MAX_COUNT) {
				// Acts only while the collider is still enabled, so the sold-out change is applied
				// once rather than every frame.
				if(m_BuyButton.GetComponent<BoxCollider2D>().enabled == true)
				{
					m_BuyButtonLabel.text = "売り切れ";
					m_BuyButton.GetComponent<BoxCollider2D>().enabled = false;
					m_BuyButton.SetState(UIButtonColor.State.Disabled, true);
				}
			} else if (m_ShopItem.ItemID == Define.TEAM_EX_SLOT_ID && App.Instance.PlayData.TeamSlotExpedition >= Define.EX_TEAM_MAX_COUNT) {
				if(m_BuyButton.GetComponent<BoxCollider2D>().enabled == true)
				{
					m_BuyButtonLabel.text = "売り切れ";
					m_BuyButton.GetComponent<BoxCollider2D>().enabled = false;
					m_BuyButton.SetState(UIButtonColor.State.Disabled, true);
				}
			}
		}
	}
}
