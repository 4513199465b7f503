using UnityEngine;
using System.Runtime.InteropServices;

public class Plugin : SingletonBehaviour<Plugin>
{
	[DllImport ("__Internal")]
	private static extern double GetTotalMemory();
	
	[DllImport ("__Internal")]
	private static extern double GetAvailableMemory();

	[DllImport ("__Internal")]
	private static extern double GetFreeMemory();
	
	[DllImport ("__Internal")]
	private static extern double GetActiveMemory();
	
	[DllImport ("__Internal")]
	private static extern double GetInactiveMemory();
	
	[DllImport ("__Internal")]
	private static extern double GetWireMemory();
	
	[DllImport ("__Internal")]
	private static extern double GetResidentMemory();

	public double PluginGetTotalMemory()
	{
		#if UNITY_IPHONE && UNITY_4_3
		return GetTotalMemory();
		#else
		return 0;
		#endif
	}
	
	public double PluginGetAvailableMemory()
	{
		#if UNITY_IPHONE && UNITY_4_3
		return GetAvailableMemory();
		#else
		return 0;
		#endif
	}
	
	public double PluginGetFreeMemory()
	{
		#if UNITY_IPHONE && UNITY_4_3
		return GetFreeMemory();
		#else
		return 0;
		#endif
	}
	
	public double PluginGetActiveMemory()
	{
		#if UNITY_IPHONE && UNITY_4_3
		return GetActiveMemory();
		#else
		return 0;
		#endif
	}
	
	public double PluginGetInactiveMemory()
	{
		#if UNITY_IPHONE && UNITY_4_3
		return GetInactiveMemory();
		#else
		return 0;
		#endif
	}
	
	public double PluginGetWireMemory()
	{
		#if UNITY_IPHONE && UNITY_4_3
		return GetWireMemory();
		#else
		return 0;
		#endif
	}
	
	public double PluginGetResidentMemory()
	{
		#if UNITY_IPHONE && UNITY_4_3
		return GetResidentMemory();
		#else
		return 0;
		#endif
	}
}
