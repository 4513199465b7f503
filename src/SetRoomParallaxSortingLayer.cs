using UnityEngine;

/// <summary>
/// Room parallax를 수정해서 Sorting Layer를 수정
/// </summary>
public class SetRoomParallaxSortingLayer : MonoBehaviour, Resettable {

	#region Member variables
	
	[SerializeField]
	private RoomParallaxType	m_roomParallaxType;
	
	#endregion
	
	#region Event functions
	
	private bool m_isUpdated; 
	
	/// <summary>
	/// 한번만 업데이트됨
	/// </summary>
	private void Update() {
		if(m_isUpdated) {
			return;
		}
		
		m_isUpdated	= true;
		
		// 모든 Renderer를 구함
		var renderers	= transform.GetComponentsInChildren<Renderer>(true);
		
		if(renderers == null || renderers.Length < 1) {
			return;
		}
		
		string sortingLayerName	= string.Empty;
		switch(m_roomParallaxType) {
		case RoomParallaxType.NEAR:
			sortingLayerName= SortingLayerName.SortingLayerNameParallaxNear;
			break;
		case RoomParallaxType.FAR:
			sortingLayerName= SortingLayerName.SortingLayerNameParallaxFar;
			break;
		default:
			return;
		}
		
		// Sorting layer 적용
		for(int i=0;i<renderers.Length;i++) {
			renderers[i].sortingLayerName	= sortingLayerName;
		}
	}
	
	#endregion
	#region Interface
	
	/// <summary>
	/// 재사용(풀링시)될 때 호출됨
	/// </summary>
	public void Reset() {
		m_isUpdated	= false;
	}
	
	#endregion
	#region Enumeration
	
	private enum RoomParallaxType {
		NEAR = 0
		, FAR
	} // enum RoomParallaxType
	
	#endregion
} // class SetRoomParallaxSortingLayer
