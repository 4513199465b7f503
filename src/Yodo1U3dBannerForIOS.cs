using UnityEngine;
using System.Runtime.InteropServices;

public class Yodo1U3dBannerForIOS
{

	public Yodo1U3dBannerForIOS ()
	{
	}

	#if UNITY_IPHONE
	[DllImport ("__Internal")]
	private static extern  bool switchBannerAd();

	[DllImport ("__Internal")]
	private static extern  void addAdView(int align);

	[DllImport ("__Internal")]
	private static extern  void removeAdView();

	[DllImport ("__Internal")]
	private static extern  void showAd();

	[DllImport ("__Internal")]
	private static extern  void hideAd();
	#endif


	public static bool SwitchBannerAd(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			#if UNITY_IPHONE
			return switchBannerAd();
			#endif
		}
		return false;
	}  



	public static void AddAdView(Yodo1U3dConstants.BannerAdAlign align){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			#if UNITY_IPHONE
			addAdView((int)align);
			#endif
		}
	}


	public static void RemoveAdView(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			#if UNITY_IPHONE
			removeAdView();
			#endif
		}
	}


	public static void ShowAd(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			#if UNITY_IPHONE
			showAd();
			#endif
		}
	}


	public static void HideAd(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			#if UNITY_IPHONE
			hideAd();
			#endif
		}
	}



}
