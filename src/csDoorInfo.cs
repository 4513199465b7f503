/*
 * Fills a room info panel from RoomManager data. SetDoorID stores the room id and calls Refresh.
 * Refresh hides name, story and action behind "?" until the room is unlocked, and lights one icon
 * per room level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class csDoorInfo : MonoBehaviour
{
    [SerializeField]
    private Text TextRoomName;
    [SerializeField]
    private Text TextRoomDesc;
    [SerializeField]
    private Text TextActionType;
    [SerializeField]
    private Text TextLevelNumber;
    [SerializeField]
    private Text TextLevelDesc;
    [SerializeField]
    private Image[] ImageLevelIcons;

    private int doorid_;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void SetDoorID(int doorid)
    {
        doorid_ = doorid;
        Refresh();
    }

    public void Refresh()
    {
        // Missing room data returns early and leaves earlier texts in place. Each text field is
        // optional and skipped when not assigned.
        RoomManager.RoomInfo roomData = Singleton<RoomManager>.Instance().GetRoomInfo(doorid_);
        if (roomData == null)
            return;
        if (TextRoomName != null)
        {
            if (roomData.m_isUnlocked)
                TextRoomName.text = roomData.m_name;
            else
            {
                TextRoomName.text = "?";
            }
        }
        if (TextRoomDesc != null)
        {
            if (roomData.m_isUnlocked)
                TextRoomDesc.text = roomData.m_originStory;
            else
            {
                TextRoomDesc.text = "?";
            }
        }
        if (TextActionType != null)
        {
            if (roomData.m_isUnlocked)
                TextActionType.text = roomData.Action;
            else
            {
                TextActionType.text = "?";
            }
        }
        if (TextLevelNumber != null)
        {
        }
        if (TextLevelDesc != null)
        {
            TextLevelDesc.text = Singleton<RoomManager>.Instance().GetCoinLevelText(roomData.RoomLevel);
        }
        if (ImageLevelIcons != null)
        {
            // Icons below RoomLevel turn white and the rest dark grey: RoomLevel 2 with three
            // icons lights the first two.
            for (int i = 0; i < ImageLevelIcons.Length; i++)
            {
                if (i < roomData.RoomLevel)
                {
                    ImageLevelIcons[i].color = new Color(1.0f, 1.0f, 1.0f);
                }
                else
                {
                    ImageLevelIcons[i].color = new Color(0.2f, 0.2f, 0.2f);
                }
            }
        }
    }
}
