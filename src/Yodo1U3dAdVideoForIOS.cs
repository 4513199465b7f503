using UnityEngine;


using System.Runtime.InteropServices;

public class Yodo1U3dAdVideoForIOS
{

	public Yodo1U3dAdVideoForIOS ()
	{
	}

	#if UNITY_IPHONE
	[DllImport ("__Internal")]
	private static extern  bool hasAdVideo();


	[DllImport ("__Internal")]
	private static extern  bool switchAdVideo();

	[DllImport ("__Internal")]
	private static extern  void showAdVideo(string gameObjectName,string methodName);

	#endif

	public static bool HasAdVideo(){

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			#if UNITY_IPHONE
			return hasAdVideo();
			#endif
		}

		return false;
	}


	public static bool SwitchAdVideo(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			#if UNITY_IPHONE
			return switchAdVideo();
			#endif
		}
		return false;
	}

	public static  void ShowAdVideo(string gameObjectName,string methodName){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			#if UNITY_IPHONE
			showAdVideo(gameObjectName,methodName);
			#endif
		}
	}




}
