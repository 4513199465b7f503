using UnityEngine;
using System.Runtime.InteropServices;

public class Yodo1U3dInsertForIOS
{


	public Yodo1U3dInsertForIOS ()
	{
	}

	#if UNITY_IPHONE
	[DllImport ("__Internal")]
	private static extern  bool switchFullScreenAd();

	[DllImport ("__Internal")]
	private static extern  void showInterstitialAd();

	#endif


	public static bool SwitchFullScreenAd(){


		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			#if UNITY_IPHONE
			return switchFullScreenAd();
			#endif
		}

		return false;
	}


	public static void ShowInterstitialAd(){


		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			#if UNITY_IPHONE
			showInterstitialAd();
			#endif
		}
	}







}
