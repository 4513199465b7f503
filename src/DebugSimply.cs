/*
 * Debug panel handlers. Start hides the replay controls when screen capture is unsupported. The
 * unlock button unlocks all rooms and characters, rebuilds the current rooms, turns on the gacha
 * room button on the main UI if it exists, then reloads the current scene. The remaining buttons
 * hide the panel or forward to ReplayKitROD.
 */
using UnityEngine;

public class DebugSimply : MonoBehaviour 
{
    [SerializeField]
    private GameObject m_replayRoot;

    private void Start()
    {
        if (!ReplayKitROD.IsSupported() && m_replayRoot != null)
            m_replayRoot.SetActive(false);
    }

    public void ClickBtnUnlock()
    {
        RoomManager.Instance().UnlockAll();
        CharacterManager.Instance().UnlockAll();

        RoomManager.Instance().InitCurRooms();

        UIMain uiRoot = SingletonBehaviour<UIManager>.Instance().GetComponentInChildren<UIMain>();
        if (uiRoot != null)
        {
            uiRoot.EnableButtonGachaRoom(true);
        }

        // The scene is loaded again so that its objects start afresh after the unlock.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void ClickBtnAdvance()
    {
        this.gameObject.SetActive(false);
    }

    public void ReplayStartRecord()
    {
        ReplayKitROD.StartRecording(false);
    }

    public void ReplayStopRecord()
    {
        ReplayKitROD.StopRecording();
    }

    public void ReplayPreview()
    {
        ReplayKitROD.Preview();
    }

    public void ReplayDiscard()
    {
        ReplayKitROD.Discard();
    }
}
