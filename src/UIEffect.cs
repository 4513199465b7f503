/*
 * Static helpers for buttons and popups: they play a button's Flash animation, show or hide a
 * button, and open a scientist message popup that runs a callback and closes when clicked.
 */
using UnityEngine;
using System;

public class UIEffect {

		public const string BUTTON_TIGGER_FLASH = "Flash";
		public const string BUTTON_TIGGER_NORMAL = "Normal";
		public const string BUTTON_TIGGER_DISABLE = "Disable";

		public static void SetButtonFlash(Component btnCom){
				if(btnCom != null ){
					if(btnCom.gameObject != null){
						SetButtonFlash(btnCom.gameObject);
					}
				}
		}
		public static void SetButtonFlash(GameObject btnObj){
				if(btnObj != null){

					Animator animator = btnObj.GetComponent<Animator>() ;
				
					if (animator ){ 
					
						// Fires the trigger only when layer 0 is not already in the Flash state,
						// so repeated calls don't restart it.
						if(!animator.GetCurrentAnimatorStateInfo(0).IsName(BUTTON_TIGGER_FLASH)){						
							animator.SetTrigger(BUTTON_TIGGER_FLASH);
						}
					}

				}
		}
		public static void SetButtonVisible(GameObject btnObj , bool isVisible = true){
			if(btnObj != null){
				btnObj.SetActive(isVisible); 
			}
		}
				
		public static UIScientistBottomMessage ShowScientistPopup(string msgKey, System.Action clickCallback) {
			var sbm = SingletonBehaviour<UIManager>.Instance().CreateUIPopup<UIScientistBottomMessage>("UIScientistBottomMessageBlackBG");
			if (sbm) {
				sbm.SetMessageKey(msgKey);			
				// The caller's callback runs before the popup is destroyed; a null callback just
				// closes it.
				sbm.OnClick = () => {
					if (clickCallback != null) clickCallback();
					SingletonBehaviour<UIManager>.Instance().DestroyUI(sbm.gameObject, true);
				};
				return sbm;
			}
			// Reached when the popup could not be created.
			return null;
		}
}
