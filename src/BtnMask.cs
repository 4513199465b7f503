using UnityEngine;

public class BtnMask : MonoBehaviour
{
	public GameObject uiItem;
	public GameObject uiCharacter;
	public GameObject uiPowerup;
	public GameObject uiRoom;
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void ShowMaskOnClick()
	{
		uiItem.SetActive(false);
		uiCharacter.SetActive(false);
		uiPowerup.SetActive(false);
		uiRoom.SetActive(false);

		this.gameObject.SetActive(true);
	}

	public void HideMaskOnClick()
	{
		uiItem.SetActive(false);
		uiCharacter.SetActive(false);
		uiPowerup.SetActive(false);
		this.gameObject.SetActive(false);

		uiRoom.SetActive(false);

	}
}
