/*
 * Fills a popup's fixed slots from a list of gacha spin results. Slot i is shown only when the
 * list has an i-th entry, so results beyond the slot count are dropped. A card result shows a
 * ticket icon with the character's rarity level, and any other result shows its upgraded skin icon
 * and item name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupGachaChars : UIPopupConfirmBase
{
	public GameObject[] charsGOList;

	public void InitChars (List<UIGacha.SpinResult> list)
	{
		for (int i = 0; i < charsGOList.Length; i++) {
			if (list.Count > i) {
				charsGOList [i].SetActive (true);
                

                tk2dSprite icon = charsGOList [i].GetComponent<tk2dSprite>();
                Text text = charsGOList [i].GetComponentInChildren<Text>();

                if (list[i].isCard)
                {
                    CharacterManager.CharacterInfo ci = Singleton<CharacterManager>.Instance().GetCharacterInfo(list[i]._ItemID);
                    icon.SetSprite("ticket_icon");
                    text.text = TextHelper.Text("TXT_POPUP_GACHA_RESULT_TICKET") + "X" + ci.RarityLevel;
                }
                else
                {
                    CharacterManager.CharacterInfo ci = Singleton<CharacterManager>.Instance().GetCharacterInfo(list[i]._ItemID);
                    // The upgrade result's skin index selects the entry in this character's skin
                    // icon list.
                    string name = ci.SkinIcons[list[i]._chaUpgradeRes._upgradedSkinIndex];
                    icon.SetSprite(name);
                    text.text = list[i].m_itemName;
                }
			} else {
				charsGOList [i].SetActive (false);
			}
		}
	}
}
