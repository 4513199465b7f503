/*
 * Drives the powerup shop panel. A BtnPowerup passes itself to SelectItem, which stores it and
 * fills the name, description, price, owned count and coin total from the PowerupManager entry for
 * its type. Purchasing asks the manager to buy that type and then redraws the panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIPowerup : MonoBehaviour {

	public Text textCoin;
	public Text textItemName;
	public Text textItemDescribe; 
	public Text textOwned;
	public Text textPrice;

	private BtnPowerup m_SelectedItem;
	// Use this for initialization
	void Start () {
		textCoin.text = "Coins: " + Helper.GetCoinToShow();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Nothing changes when there is no manager, no selection or no entry for the item type.
    /// </summary>
    private void RefreshInfo()
    {
        PowerupManager pM = Helper.GetPowerupManager();
        if (pM != null && m_SelectedItem)
        {
            PowerupManager.Powerup psItem = pM.GetItemInfo(m_SelectedItem.itemType);
            if (psItem == null)
            {
                return;
            }
            textItemName.text = psItem._Name;
            textItemDescribe.text = psItem._Desc;
            textPrice.text = "Coins: " + psItem._Price;
            textOwned.text = "Owned: " + psItem._NumOwned;
            textCoin.text = "Coins: " + Helper.GetCoinToShow();
        }
    }

    /// <summary>
    /// Reselecting the same button returns early; any other button redraws the panel.
    /// </summary>
    public void SelectItem(BtnPowerup btnItem)
    {
        if (m_SelectedItem == btnItem)
        {
            return;
        }
        m_SelectedItem = btnItem;
        RefreshInfo(); 
    }


    public void BtnPurchaseOnClick()
    {
        PowerupManager pM = Helper.GetPowerupManager();
        if (m_SelectedItem && pM != null)
        {
            pM.PurchaseItem(m_SelectedItem.itemType);
            RefreshInfo();
        }
    }

    /// <summary>
    /// Hides the active BtnMask object, if there is one, and destroys this panel's parent object.
    /// </summary>
    public void OnDestory()
    {
        GameObject uiPowMask = GameObject.Find("BtnMask");
        if (uiPowMask != null)
        {
            uiPowMask.SetActive(false);
        }
        GameObject btnPow = GameObject.Find("PowerupButton");
        if (btnPow != null)
        {
        }
        Destroy(this.transform.parent.gameObject);
    }
}
