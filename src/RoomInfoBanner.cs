using UnityEngine;

// 房间名牌: hangs at the start of a room and shows its name and the difficulty it is played at.
public class RoomInfoBanner : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh m_textName;
    [SerializeField]
    private tk2dTextMesh m_textLevel;
    // one marker per difficulty step (easy, medium, hard)
    [SerializeField]
    private GameObject[] m_difficultyMarks;

    public void SetBanner(RoomManager.RoomInfo roomInfo, int difficulty)
    {
        if (m_textName != null && roomInfo != null)
        {
            m_textName.text = roomInfo.m_name;
        }
        if (m_textLevel != null && roomInfo != null)
        {
            m_textLevel.text = Singleton<RoomManager>.Instance().GetCoinLevelText(roomInfo.RoomLevel);
        }
        if (m_difficultyMarks != null)
        {
            for (int i = 0; i < m_difficultyMarks.Length; i++)
            {
                if (m_difficultyMarks[i] != null)
                {
                    m_difficultyMarks[i].SetActive(i == difficulty);
                }
            }
        }
    }
}
