using UnityEngine;

// 房间动作: a named trigger in a room. When an object with the target tag enters it, the room's
// action runner (set by the room, see SetActionRunner) runs with this action; once until Reset.
public class RoomAction : MonoBehaviour
{
    [SerializeField]
    private string m_actionName;
    [SerializeField]
    private string m_targetTag = "Player";

    private System.Action<RoomAction> m_roomActionRunner;
    private bool m_isTriggered = false;

    public string ActionName
    {
        get { return m_actionName; }
    }

    public void SetActionRunner(System.Action<RoomAction> roomActionRunner)
    {
        m_roomActionRunner = roomActionRunner;
    }

    public void Reset()
    {
        m_isTriggered = false;
    }

    protected void Triggering(string tag)
    {
        if (m_isTriggered || m_roomActionRunner == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(m_targetTag) && tag != m_targetTag)
        {
            return;
        }

        m_isTriggered = true;
        m_roomActionRunner(this);
    }

    // 进入时触发; RoomActionExit fires when its object leaves instead
    void OnTriggerEnter2D(Collider2D other)
    {
        if (this is RoomActionExit)
        {
            return;
        }
        Triggering(other.tag);
    }
}
