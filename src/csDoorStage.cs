/*
 * Shows the selected door in a stage area. StageDoor swaps which list door is staged. The newly
 * staged door calls CreateStagedDoor after its grow animation, which spawns an enlarged prefab
 * copy under this object. DestroyStagedDoor removes that copy when the door is unstaged.
 */
using UnityEngine;

public class csDoorStage : MonoBehaviour {
    [SerializeField]
    private GameObject ScrollDoor;                  //~ 【重要】 种子门Prefab

    [SerializeField]
    private csDoorInfo ScriptDoorInfo;

    private csScrollDoor stagedDoor_;               //~ 缓存中当前正在Stage里的种子门
    private GameObject oStagedDoor_;                //~ 缓存中当前正在Stage里的种子门

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //~ 这里就是【把原种子门换掉】
    public void StageDoor(csScrollDoor stageDoor) {
        // csDoorsScreen.Update may pass the same door every frame, so a repeat does nothing. The
        // unstage, stage and sound run only when the door changes.
        if (stagedDoor_ != stageDoor) {
            if (stagedDoor_ != null) {
                stagedDoor_.Unstage();
            }

            stageDoor.Stage(this);

            stagedDoor_ = stageDoor;

			// The sound plays only while the camera reports the doors screen and this object is on
			// screen.
			CameraMove cameraMove = Camera.main.GetComponent<CameraMove> ();
			if (cameraMove != null && cameraMove.IsAtDoorsScreen ()) 
			{
				AudioSource audioSource = GetComponent<AudioSource>();
				if(audioSource != null && Helper.CheckInScreen(transform))
				{
					audioSource.loop = false;
					audioSource.Play();
				}
			}
        }
    }

    //~ 把“原种子门”制作成“动态种子门”
    public void CreateStagedDoor() {
        if (stagedDoor_ == null) {
            return;
        }

        RoomManager.RoomInfo room = Singleton<RoomManager>.Instance().GetRoomInfo(stagedDoor_.RoomID());
        if (room == null) {
            return;
        }
        
        // Destroy waits until the end of the frame, so detaching first takes the old copy out of
        // the hierarchy at once.
        if (oStagedDoor_ != null) {
            oStagedDoor_.transform.SetParent(null);
            Destroy(oStagedDoor_);
        }

        //~ 重点：游戏一开始进来的房间就显示这种释放小球，缩放相同、位置相同
        oStagedDoor_ = (GameObject)Instantiate(ScrollDoor);
        if (oStagedDoor_) {
            oStagedDoor_.transform.SetParent(transform);
            oStagedDoor_.transform.localScale = transform.localScale * 1.5f;
            oStagedDoor_.transform.localPosition = Vector3.zero;

            Renderer[] rends = oStagedDoor_.GetComponentsInChildren<Renderer>();
            foreach (Renderer rend in rends)
            {
                // Raising each renderer's sorting order by 4 draws the copy above sprites on the
                // same sorting layer with lower orders.
                rend.sortingOrder += 4;
            }

            csScrollDoor oScrollDoor = oStagedDoor_.GetComponent<csScrollDoor>();
            if (oScrollDoor != null) {
                // SetStageRoomID marks the copy as on stage, so its Refresh loads the gacha door
                // sprite instead of the closed-door sprite.
                oScrollDoor.SetStageRoomID(room.m_index);

                if (ScriptDoorInfo != null) {
                    ScriptDoorInfo.SetDoorID(room.m_index);
                }
            }
        }
    }

    /// <summary>
    /// The field is not cleared. Once the object is destroyed, Unity's null check reports it as
    /// null, so later checks treat it as gone.
    /// </summary>
    public void DestroyStagedDoor() {
        if (oStagedDoor_ != null) {
            Destroy(oStagedDoor_);
        }
    }

}
