/*
 * Item with an ID and name that SetMaster attaches under an owner object, which must be non-null;
 * the item keeps its world position.
 */
using UnityEngine;

public class sjItem : MonoBehaviour 
{
	[SerializeField]
	public int ItemID;

	[SerializeField]
	public string ItemName;

	protected GameObject _goMaster;

	// Use this for initialization
	void Start () {
	}
		
	public void SetMaster(GameObject goMaster)
	{
		_goMaster = goMaster;
		transform.parent = _goMaster.transform;
	}

}
