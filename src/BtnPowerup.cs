using UnityEngine;
using UnityEngine.UI;

public class BtnPowerup : MonoBehaviour
{
	public string itemName;
	public Text textName;
	public int itemType = -1;
	public UIPowerup uiItem;

	// Start is called before the first frame update
	void Start()
	{
		this.textName.text = itemName;

		if (itemType == 0)
		{
			this.IsSelected();
		}
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void IsSelected()
	{
		if (uiItem)
		{
			uiItem.SelectItem(this);
		}
	}
}
