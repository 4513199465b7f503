/*
 * Builds a horizontal scrolling list of doors, one per RoomManager room, padded with invisible
 * cells at both ends. Each frame it hands the real door that overlaps StageRect most to the child
 * csDoorStage. ScrollToStageDoor takes a one-shot room index and new-room flag from
 * GameController, scrolls the list to that door and plays a particle effect. It runs on enable and
 * on the main-room-loaded and loading-completed events, which Awake subscribes and OnDestroy
 * unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csDoorsScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject ScrollDoor;                  //~ 【重要】 种子门Prefab

    [SerializeField]
    private RectTransform StageRect;

    [SerializeField]
    private ParticleSystem VFXGachaNew;

    [SerializeField]
    private ParticleSystem VFXGachaUpgrade;

    /// <summary>
    /// Holds only the real room doors; padding cells are never added, so Update, Refresh and the
    /// scroll search ignore them.
    /// </summary>
    private List<GameObject> cellsList_ = new List<GameObject>();

    private csDoorStage doorStage_;

    /// <summary>
    /// Number of padding cells on each side of the list, and also the IndexInScroll given to the
    /// first real door.
    /// </summary>
    private const int numberleftextends = 4;        //~ 4个位置为空，这里应该对应着UI上的 还没有摆放的种子，默认摆放4个 空的种子

    int stagedDoorIndex = 0;
    bool isNewRoom_ = false;

    private void Awake()
    {
        GenerateDoors();

        doorStage_ = GetComponentInChildren<csDoorStage>();
        
        Refresh();

        // The loading-completed subject may be absent, in which case only the GameController event
        // triggers the scroll.
        SingletonBehaviour<GameController>.Instance().EventMainroomLoaded += ScrollToStageDoor;

        LoadingCompletedSubject loadingCompletedSubject = SingletonBehaviour<SubjectManager>.Instance().GetSubject<LoadingCompletedSubject>();
        if (loadingCompletedSubject != null)
        {
            loadingCompletedSubject.OnNotify += ScrollToStageDoor;
        }
    }

    private void OnDestroy()
    {
        // Removes the same two handlers Awake added, so the singletons stop calling into a
        // destroyed screen.
        SingletonBehaviour<GameController>.Instance().EventMainroomLoaded -= ScrollToStageDoor;

        LoadingCompletedSubject loadingCompletedSubject = SingletonBehaviour<SubjectManager>.Instance().GetSubject<LoadingCompletedSubject>();
        if (loadingCompletedSubject != null)
        {
            loadingCompletedSubject.OnNotify -= ScrollToStageDoor;
        }
    }

    void Start()
    {
        Refresh();
    }

    void OnEnable()
    {
        Refresh();
        ScrollToStageDoor();
    }

    //~ 重点：！！！这里是种子门ScrollView界面的 滚动到指定门，输入正在解锁的 门ID
    void ScrollToStageDoor()
    {
        // Both GameController values are read and then reset to 0 and false, so one request
        // scrolls and plays effects once. Later calls see 0 and skip the scroll and effects.
        stagedDoorIndex = SingletonBehaviour<GameController>.Instance().GachaRoomIndex;
        SingletonBehaviour<GameController>.Instance().GachaRoomIndex = 0; //ALERT: Reset temp value

        isNewRoom_ = SingletonBehaviour<GameController>.Instance().IsNewGachaRoom;
        SingletonBehaviour<GameController>.Instance().IsNewGachaRoom = false; //ALERT: Reset temp value

        //ALERT: If GameController have record
        if (stagedDoorIndex > 0)
        {
            // If no real door has the requested room ID, the scroll value stays 0 and the
            // content's x becomes half its width.
            int stagedDoorScrollValue = 0;
            csScrollDoor tempScrolDoor = null;
            foreach (GameObject obj in cellsList_)
            {
                csScrollDoor objScrolDoor = obj.GetComponentInChildren<csScrollDoor>();
                if (objScrolDoor != null && stagedDoorIndex == objScrolDoor.RoomID())
                {
                    stagedDoorScrollValue = objScrolDoor.IndexInScroll;
                    tempScrolDoor = objScrolDoor;
                    break;
                }
            }

            //ALERT: Scroll to target staged door
            ScrollRect scrollRect = GetComponentInChildren<ScrollRect>();
            if (scrollRect != null && scrollRect.content != null && scrollRect.content.childCount > 0)
            {
                // Forces the canvas to update now, so content.rect.width reflects the generated
                // cells before the position is computed.
                Canvas.ForceUpdateCanvases();

                Vector3 contentPos = scrollRect.content.anchoredPosition;

                // The first real door, at index 4, is computed as if it were at index 3, shifting
                // its scroll by one cell width.
                if (stagedDoorScrollValue == numberleftextends)
                {
                    stagedDoorScrollValue--;
                }

                GridLayoutGroup gridLayoutGroup = scrollRect.content.GetComponent<GridLayoutGroup>();
                if (gridLayoutGroup != null)
                {
                    // Sets x to half the content width minus the door's offset in cells. Example:
                    // width 2000, cell 200, spacing 20 and index 6 give 1000 - 6 * 220 = -320.
                    contentPos.x = (scrollRect.content.rect.width * 0.5f) - (stagedDoorScrollValue * (gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x));
                }

                scrollRect.content.anchoredPosition = contentPos;

            }

            //ALERT: Staged door VFX
            if (isNewRoom_)
            {
                //Open GachaSCN VFX
                if (VFXGachaNew != null)
                {
                    // A new room plays VFXGachaNew and any other request plays VFXGachaUpgrade;
                    // either effect is moved to the stage's position first.
                    VFXGachaNew.gameObject.transform.position = doorStage_.gameObject.transform.position;
                    VFXGachaNew.Play();
                }
            }
            else
            {
                //Upgrade Door VFX
                if (VFXGachaUpgrade != null)
                {
                    VFXGachaUpgrade.gameObject.transform.position = doorStage_.gameObject.transform.position;
                    VFXGachaUpgrade.Play();
                }
            }

            stagedDoorIndex = 0;
            isNewRoom_ = false;
        }

    }

    void Update()
    {
        // Without both StageRect and the child stage, nothing is staged this frame.
        if (StageRect == null)
        {
            return;
        }

        if (doorStage_ == null)
        {
            return;
        }

        GameObject target = null;
        float min = 0;
        float min2 = 0;
        foreach (GameObject obj in cellsList_)
        {
            RectTransform rt = obj.GetComponent<RectTransform>();
            if (rt == null)
            {
                continue;
            }

            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0
            // holds the left edge and index 2 the right edge in world space.
            Vector3[] stageCorner = new Vector3[4];
            Vector3[] objCorner = new Vector3[4];

            rt.GetWorldCorners(objCorner);
            StageRect.GetWorldCorners(stageCorner);

            //~ 如果包住了，就直接Stage该门
            if (objCorner[0].x > stageCorner[0].x && objCorner[2].x < stageCorner[2].x)
            {
                // A door lying wholly between the stage's left and right edges is staged at once,
                // and the scan stops.
                doorStage_.StageDoor(obj.GetComponent<csScrollDoor>());
                break;
            }

            // A door straddling the stage's right edge scores the world-space part of it left of
            // that edge, divided by its local rect width. Example: edge 500, door left 440 and
            // width 120 give (500 - 440) / 120 = 0.5.
            if (objCorner[0].x < stageCorner[2].x&& objCorner[2].x > stageCorner[2].x)
            {
                float _v = (stageCorner[2].x - objCorner[0].x) / rt.rect.size.x;
                if (_v > min2)
                {
                    min2 = _v;
                    target = obj;
                }
            }

            // A door straddling the left edge is scored the same way from its right side. Both
            // cases compare against min2, so the highest score seen is kept.
            if (objCorner[0].x < stageCorner[0].x && objCorner[2].x > stageCorner[0].x)
            {
                float _v2 = (objCorner[2].x - stageCorner[0].x) / rt.rect.size.x;
                if (_v2 > min2)
                {
                    min2 = _v2;
                    target = obj;
                }
            }
        }

        // If no door overlaps the stage, target stays null and the current staged door is left as
        // it is.
        if (target != null)
        {
            doorStage_.StageDoor(target.GetComponent<csScrollDoor>());
        }
    }

    /// <summary>
    /// An empty room list or a missing prefab creates nothing, leaving cellsList_ empty for Update
    /// and Refresh.
    /// </summary>
    private void GenerateDoors()
    {
        List<RoomManager.RoomInfo> roomList = Singleton<RoomManager>.Instance().GetRoomList();
        if(roomList == null || roomList.Count == 0)
        {
            return;
        }

        if(ScrollDoor == null)
        {
            return;
        }

        //~ 重点：先放置4个 尚未解锁的【种子室】
        for (int k = 0; k < numberleftextends; k++)
        {
            // Leading padding cells are prefab copies placed under the Content child with every
            // Image disabled, so they show nothing.
            GameObject emptyDoor = (GameObject)Instantiate(ScrollDoor);
            if (emptyDoor)
            {
                Vector3 scale = emptyDoor.transform.localScale;
                Transform content = transform.FindInChildren("Content");
                emptyDoor.transform.SetParent(content);
                emptyDoor.transform.localScale = content.localScale;
                emptyDoor.transform.localPosition = Vector3.zero;

                Image[] imgs = emptyDoor.GetComponentsInChildren<Image>();
                foreach (Image img in imgs)
                {
                    img.enabled = false;
                }
            }
        }

        //~ 这里可根据配置表来生成滚动列表，检查房间配置表的情况
        if (cellsList_ == null)
        {
            cellsList_ = new List<GameObject>();
        }
        else
        {
            cellsList_.Clear();
        }

        // Real doors get consecutive IndexInScroll values from 4. With three rooms they are 4, 5
        // and 6, matching their child order after the four leading padding cells.
        int indexInScroll = numberleftextends;       //~ 控制在滚动列表中的显示顺序

        //~ 重点：真正的种子【原种子门】
        foreach (RoomManager.RoomInfo rminfo in roomList)
        {
            GameObject obj = (GameObject)Instantiate(ScrollDoor);
            if (obj)
            {
                Vector3 scale = obj.transform.localScale;
                Transform content = transform.FindInChildren("Content");
                obj.transform.SetParent(content);
                obj.transform.localScale = content.localScale;
                obj.transform.localPosition = Vector3.zero;
                cellsList_.Add(obj);

                // SetRoomID also refreshes the door, so its sprite and lock tint are loaded right
                // away.
                csScrollDoor scrollDoor = obj.GetComponent<csScrollDoor>();
                if (scrollDoor != null)
                {
                    scrollDoor.SetRoomID(rminfo.m_index);
                    scrollDoor.SetIndexInScroll(indexInScroll++);
                }
            }
        }

        //~ 重点：又生成了4个【尚未解锁的种子室】，也是UI占位符，空对象
        for (int i = 0; i<numberleftextends; i++)
        {
            GameObject emptyDoor = (GameObject)Instantiate(ScrollDoor);
            if (emptyDoor)
            {
                Vector3 scale = emptyDoor.transform.localScale;
                Transform content = transform.FindInChildren("Content");
                emptyDoor.transform.SetParent(content);
                emptyDoor.transform.localScale = content.localScale;
                emptyDoor.transform.localPosition = Vector3.zero;

                Image[] imgs = emptyDoor.GetComponentsInChildren<Image>();
                foreach (Image img in imgs)
                {
                    img.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Re-reads room state for each real door. It runs from Awake, Start and OnEnable, so unlock
    /// changes appear when the screen is re-enabled.
    /// </summary>
    public void Refresh()
    {
        foreach(GameObject obj in cellsList_)
        {
            csScrollDoor scrollDoor = obj.GetComponent<csScrollDoor>();
            if(scrollDoor != null)
            {
                scrollDoor.Refresh();
            }
        }
    }
}
