/*
 * Puts every Renderer under this object on one sorting layer and gives each an ascending sorting
 * order, so renderers draw in hierarchy order; it also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetSortingLayer : MonoBehaviour
{
	public string m_sortLayerName = "Player";

	public int m_sortOrder = 1;

	private Renderer[] m_rendererArray;

	private void Start()
	{
		// Inactive children are included, and the array is cached once, so renderers added later
		// are ignored.
		this.m_rendererArray = base.GetComponentsInChildren<Renderer>(true);
		this.SetLayer();
	}

	public void SetLayer()
	{
		this.SetLayer(this.m_sortLayerName);
	}

	public void SetLayer(string sortLayerName)
	{
		if (this.m_rendererArray != null)
		{
			for (int i = 0; i < this.m_rendererArray.Length; i++)
			{
				Renderer renderer = this.m_rendererArray[i];
				renderer.sortingLayerName = sortLayerName;
				// Orders start at m_sortOrder: with the default 1 and three renderers they become
				// 1, 2 and 3.
				renderer.sortingOrder = this.m_sortOrder + i;
			}
		}
	}

	public static void SetLayer(Transform kParent, string sortLayerName)
	{
		// This skips inactive children and always starts the order at 1.
		Renderer[] componentsInChildren = kParent.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Renderer renderer = componentsInChildren[i];
			renderer.sortingLayerName = sortLayerName;
			renderer.sortingOrder = i + 1;
		}
	}

	public static void UpgradeLayer(Transform kParent, int iLevel)
	{
		foreach (Renderer renderer in kParent.GetComponentsInChildren<Renderer>())
		{
			renderer.sortingLayerName = renderer.sortingLayerName;
		}
	}

	public static void UpgradeSortingOrder(Transform kParent, int orderDelta)
	{
		foreach (Renderer renderer in kParent.GetComponentsInChildren<Renderer>())
		{
			renderer.sortingOrder = renderer.sortingOrder + orderDelta;
		}
	}
}
