/*
 * Static helpers that prune the weighted entries of a creator's RatioGameObjects by coin-marker
 * tag, by non-coin-marker tag, by object name or by scene location type. Each one counts the
 * matching entries and sums their ratios, builds a smaller array of the rest, and adds an equal
 * integer share of the removed weight to every entry kept. When nothing matches, the array is left
 * as it is.
 */
using UnityEngine;

public class HazardCreaterTool : MonoBehaviour 
{
	//移除金幣標記
	public static void RemoveRatioGameObjectCoinMarkers(HazardCreater creater)
	{
		RatioGameObjects ratios = creater.gameObject.GetComponent<RatioGameObjects>();
		int ratioCount = 0;
		int ratioTotal = 0;
		foreach (var item in ratios.Ratios) {
			if (item.Target.CompareTag ("CoinMarker")) {
				ratioCount++;
				ratioTotal += item.Ratio;
			}
		}

		if (ratioCount > 0) {
			// If every entry matched, this array is empty and is still assigned, so the creator
			// has nothing left to pick.
			RatioGameObject[] newRatios = new RatioGameObject[ratios.Ratios.Length - ratioCount];
			if (newRatios.Length > 0) {
				// The removed weight is split with integer division. For example, 30 spread over 4
				// kept entries adds 7 to each and drops the remaining 2.
				ratioTotal /= newRatios.Length;
				ratioCount = 0;
				foreach (var item in ratios.Ratios) {
					if (item.Target.tag != "CoinMarker") {
						var obj = item;
						obj.Ratio += ratioTotal;
						newRatios [ratioCount] = obj;
						ratioCount++;
					}
				}
			}
			ratios.Ratios = newRatios;
		}
	}

	//移除非金幣標記
	public static void RemoveRatioGameObjectNOCoinMarkers(HazardCreater creater)
	{
		RatioGameObjects ratios = creater.gameObject.GetComponent<RatioGameObjects>();
		int ratioCount = 0;
		int ratioTotal = 0;
		foreach (var item in ratios.Ratios) {
			if (item.Target.tag != "CoinMarker") {
				ratioCount++;
				ratioTotal += item.Ratio;
			}
		}

		if (ratioCount > 0) {
			// The reverse of the method above: only coin-marker entries are kept, and they get the
			// removed weight.
			RatioGameObject[] newRatios = new RatioGameObject[ratios.Ratios.Length - ratioCount];
			if (newRatios.Length > 0) {
				ratioTotal /= newRatios.Length;
				ratioCount = 0;
				foreach (var item in ratios.Ratios) {
					if (item.Target.CompareTag ("CoinMarker")) {
						var obj = item;
						obj.Ratio += ratioTotal;
						newRatios [ratioCount] = obj;
						ratioCount++;
					}
				}
			}
			ratios.Ratios = newRatios;
		}
	}

	//依物件名稱過濾
	public static void RemoveRatioGameObjectViaName(HazardCreater creater, string name)
	{
		if(name == null)
		{
			return;
		}
		// The clone suffix is stripped so that a name taken from a created instance matches its
		// prefab's name.
		name = name.Replace ("(Clone)", string.Empty);

		RatioGameObjects ratios = creater.gameObject.GetComponent<RatioGameObjects>();
		int ratioCount = 0;
		int ratioTotal = 0;
		foreach (var item in ratios.Ratios) {
			// Exact, case-sensitive name match.
			if (item.Target.gameObject.name.Equals (name)) {
				ratioCount++;
				ratioTotal += item.Ratio;
			}
		}

		if (ratioCount > 0)
		{
			RatioGameObject[] newRatios = new RatioGameObject[ratios.Ratios.Length - ratioCount];
			if (newRatios.Length > 0) {
				ratioTotal /= newRatios.Length;
				ratioCount = 0;
				foreach (var item in ratios.Ratios) {
					if (item.Target.gameObject.name.Equals (name) == false) {
						var obj = item;
						obj.Ratio += ratioTotal;
						newRatios [ratioCount] = obj;
						ratioCount++;
					}
				}
			}
			ratios.Ratios = newRatios;
		}
	}

	//依場景分類過濾
	public static void RemoveRatioGameObjectViaLocationType(HazardCreater creater, SceneObjectLocationType locationType)
	{
		RatioGameObjects ratios = creater.gameObject.GetComponent<RatioGameObjects>();
		int ratioCount = 0;
		int ratioTotal = 0;
		foreach (var item in ratios.Ratios) {			
			// Entries with no SceneObjectInfo never match, so they are always kept.
			SceneObjectInfo info = item.Target.GetComponent<SceneObjectInfo> ();
			if (info) {
				if (info.LocationType == locationType) {
					ratioCount++;
					ratioTotal += item.Ratio;
				}
			}
		}

		if (ratioCount > 0) {
			RatioGameObject[] newRatios = new RatioGameObject[ratios.Ratios.Length - ratioCount];
			if (newRatios.Length > 0) {
				ratioTotal /= newRatios.Length;
				ratioCount = 0;
				foreach (var item in ratios.Ratios) {
					SceneObjectInfo info = item.Target.GetComponent<SceneObjectInfo> ();
					if (info == null || (info && info.LocationType != locationType)) {
						var obj = item;
						obj.Ratio += ratioTotal;
						newRatios [ratioCount] = obj;
						ratioCount++;
					}
				}
			}
			ratios.Ratios = newRatios;
		}
	}
}
