/*
 * Drives the item panel: it shows coin and unlock counts, and for the item button chosen through
 * SelectItem it shows the item's name and description and either a spin button (not owned) or an
 * equip button. Awake looks up the spin and equip buttons by scene name, so they must exist and be
 * active when this panel wakes. SelectItem, UnlockItem and BtnEquipOnClick then share the
 * remembered selected button. Each of these fetches the item manager afresh and does nothing when
 * it is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItem : MonoBehaviour
{
	public Text textUnlockItems;
	public Text textItemName;
	public Text textItemDescribe;
	public Text textCoin;
    private GameObject btnEquip;
	private Text btnEquipText;
	private GameObject btnSpin;
	private BtnItem selectedItem;

    private void Awake()
    {
		btnSpin = GameObject.Find("BtnSpin");
        btnEquip = GameObject.Find("BtnEquip");
        if (btnEquip)
        {
            btnEquipText = btnEquip.GetComponentInChildren<Text>();
        }
    }
    // Start is called before the first frame update
    void Start()
	{
		this.RefreshInfo();
	}

	// Update is called once per frame
	void Update()
	{

	}

	private void RefreshInfo() {
		this.textCoin.text = "Coins: " + Helper.GetCoinToShow();

		var itemManager = Helper.GetItemManager();
		if (itemManager != null) {
			this.textUnlockItems.text = "Items Unlocked: " + itemManager.GetUnlockedItemNum() + "/" + itemManager.GetItemsCount();
		}
	}

	public void SelectItem(BtnItem btnItem) {
        // Selecting the same button again is skipped, so its labels are not redone.
        if (selectedItem == btnItem) {
            return;
        }
        var itemManager = Helper.GetItemManager();
        if (itemManager == null)
        {
            return;
        }
        var item = itemManager.GetItemInfo(btnItem.itemType);
        if (item == null)
        {
            return;
        }
        this.selectedItem = btnItem;
        this.textItemName.text = item.name;
        this.textItemDescribe.text = item.desc;
        // The label is reset first so an earlier "Equipped" state does not carry over to this
        // item.
        btnEquipText.text = "Equip";
        if (item.isOwned) {
            this.btnSpin.SetActive(false);
            this.btnEquip.SetActive(true);
            if (item.isEquipped) {
                btnEquipText.text = "Equipped";
            }
        } else {
            this.btnSpin.SetActive(true);
            this.btnEquip.SetActive(false);
        }
    }

	public void UnlockItem() {
		var itemManager = Helper.GetItemManager();
		if (this.selectedItem && itemManager != null) {
            // After unlocking, the button's tint and the unlock count are refreshed to match.
            itemManager.UnlockItem(this.selectedItem.itemType);
			this.selectedItem.RefreshState();
			RefreshInfo();
        }
	}

	public void ClickedSpin()
	{
		GameObject gachaButton = GameObject.Find("GachaButton");
		if (gachaButton != null)
		{
		}

	}

	public void BtnEquipOnClick() {
        var itemManager = Helper.GetItemManager();
        if (this.selectedItem && itemManager != null) {
            itemManager.SetEquipItem(this.selectedItem.itemType);
			this.btnEquipText.text = "Equipped";
        }
	}
	/// <summary>
	/// Hides the mask button and removes this panel by destroying its parent object.
	/// </summary>
	public void OnDestory() {
		GameObject btnMask = GameObject.Find("BtnMask");
		if (btnMask != null)
		{
			btnMask.SetActive(false);
		}
		GameObject itemButton = GameObject.Find("ItemButton");
		if (itemButton != null)
		{
		}
		Destroy(this.transform.parent.gameObject);
	}
}
