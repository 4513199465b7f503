using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 房间扭蛋 (UIRoomGacha): a spin costs coins and draws one room that is still locked or below the
// top level: a locked room is unlocked (and comes first in the next runs), an unlocked one goes up
// a level (more valuable coins). The room gallery then stages the drawn door
// (GameController.GachaRoomIndex / IsNewGachaRoom).
public class UIRoomGacha : MonoBehaviour
{
    // 房间扭蛋的价格 (coins)
    private const int ROOM_GACHA_COST = 1000;

    [SerializeField]
    private Text m_textCost;
    [SerializeField]
    private Text m_textCoin;
    [SerializeField]
    private Text m_textRoomName;
    [SerializeField]
    private UIDropDoor m_dropDoor;
    [SerializeField]
    private AudioClip m_soundSpin;

    private RoomManager.RoomInfo m_lastRoom;

    void OnEnable()
    {
        if (m_dropDoor != null)
        {
            m_dropDoor.gameObject.SetActive(false);
        }
        Refresh();
    }

    private void Refresh()
    {
        if (m_textCost != null)
        {
            m_textCost.text = ROOM_GACHA_COST.ToString();
        }
        if (m_textCoin != null)
        {
            m_textCoin.text = Helper.GetCoinToShow();
        }
    }

    public void ClickBtnSpin()
    {
        List<RoomManager.RoomInfo> candidates = Singleton<RoomManager>.Instance().GetRoomList().FindAll(
            r => !r.m_isUnlocked || r.RoomLevel < RoomManager.MAX_ROOM_LEVEL);
        if (candidates.Count == 0 || Helper.GetCoin() < ROOM_GACHA_COST)
        {
            return;
        }
        Helper.AddCoin(-ROOM_GACHA_COST);
        StatisticsAnalytics.Buy("room_gacha", 1, ROOM_GACHA_COST);

        RoomManager.RoomInfo room = candidates[Random.Range(0, candidates.Count)];
        GameController gameController = SingletonBehaviour<GameController>.Instance();
        if (!room.m_isUnlocked)
        {
            Singleton<RoomManager>.Instance().Unlock(room.m_index);
            SingletonBehaviour<RoomOrderLogic>.Instance().PushFrontNewUnlockedRoom(room.m_index);
            gameController.IsNewGachaRoom = true;
            if (!TutorialManager.IsTeachRoomGallery)
            {
                TutorialChecker.SetFirstGachaedRoom(room.m_name);
            }
        }
        else
        {
            room.RoomLevel = room.RoomLevel + 1;
            gameController.IsNewGachaRoom = false;
        }
        gameController.GachaRoomIndex = room.m_index;
        PlayerPrefsX.Save();
        m_lastRoom = room;

        Refresh();
        if (m_textRoomName != null)
        {
            m_textRoomName.text = room.m_name;
        }
        if (m_soundSpin != null)
        {
            SingletonBehaviour<AudioManager>.Instance().Play(m_soundSpin, transform);
        }
        if (m_dropDoor != null)
        {
            m_dropDoor.ToReset();
            m_dropDoor.GetComponent<TutorialUnlockNewRoom>().FinishedTutorial();
            m_dropDoor.gameObject.SetActive(true);
        }
    }

    // 关闭; after a win the room gallery shows the drawn door
    public void ClickBtnBack()
    {
        SingletonBehaviour<UIManager>.Instance().DestroyUI(gameObject);
        MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
        if (m_lastRoom != null && mainRoom != null)
        {
            // 同步当前房间, 重新加载下一个房间 (as the room selection does)
            Singleton<RoomManager>.Instance().InitCurRooms();
            SingletonBehaviour<GameController>.Instance().ReloadNextRoomInMainRoom(null);
            mainRoom.ShowRoomGallery(-1);
            // 每扇抽到的门 (not only the staged one) loses the locked look
            mainRoom.GetComponentInChildren<csDoorsScreen>().Refresh();
            // 教程: the main room's load-over check opens the gallery lesson at the drawn room
            if (mainRoom.onRoomLoadOver != null)
            {
                mainRoom.onRoomLoadOver();
            }
        }
    }
}
