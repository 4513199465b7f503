/*
 * Sets the game camera as the world camera of this object's Canvas, if it has one. This also runs
 * in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderOnMainCamera : MonoBehaviour
{
	private void Awake()
	{
		Canvas component = base.GetComponent<Canvas>();
		if (component)
		{
			component.worldCamera = GameCamera.Instance.Camera;
		}
	}
}
