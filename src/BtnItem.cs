/*
 * Item button that shows its name, tints its Image white if the item manager reports its item type
 * unlocked or black if not, and passes itself to the item panel when selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnItem : MonoBehaviour
{
	public string itemName;
	public Text textName;
	public int itemType = -1;
	public UIItem uiItem;

	// Start is called before the first frame update
	void Start()
	{
		this.textName.text = itemName;
		RefreshState();
		// Type 0 selects itself at start, filling the panel's item details.
		if (itemType == 0) {
			this.IsSelected();
		}
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void RefreshState() {
		var image = this.GetComponent<Image>();
		var itemManager = Helper.GetItemManager();
		if (image && itemManager != null) {
			if (itemManager.IsUnlocked(this.itemType)) {
				image.color = Color.white;
			} else {
				image.color = Color.black;
			}
		}
	}

	public void IsSelected() {
		if (uiItem) {
			uiItem.SelectItem(this);
		}
	}
}
