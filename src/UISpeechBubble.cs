/*
 * Sets the text key on an attached key setting and looks up the main room, both when a key is set
 * and when the bubble is disabled.
 */
using UnityEngine;

public class UISpeechBubble : MonoBehaviour {
    [SerializeField]
    private TextKeySetting m_textKeySetting;

    public void SetTextKey(string key)
    {
        // The key is assigned only when the setting is wired in the inspector.
        if (m_textKeySetting)
        {
            m_textKeySetting.Key = key;
        }

        MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
        if (mainRoom)
        {
        }
    }

    void OnDisable()
    {
        MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
        if (mainRoom)
        {
        }

    }
}
