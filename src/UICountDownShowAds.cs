/*
 * Shows the gift-ad cooldown as text on its own object, refreshed every frame from the global
 * component that Start fetches once.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UICountDownShowAds : MonoBehaviour {
		public bool isOnlyShowDay;
		private Text txtTime ;
		public DateTime finishTime;
		private Global sGlobal_;
		// Use this for initialization
		void Start () {
			txtTime = GetComponent<Text>();
			sGlobal_ = Singleton<GameManager>.Instance().GetGlobalComponent();
		}

		// Update is called once per frame
		void Update () {
			// Does nothing when this object has no Text component.
			if(txtTime != null){
	
				string countDown = Utility.ConvertTime( sGlobal_.GetGiftAdsCooldownTimer());
				
				txtTime.text = countDown;
			}
		}
}
