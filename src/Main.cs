using UnityEngine;

// The first scene's boot component: sets up what GameController.Begin relies on, then shows the
// privacy consent until it is accepted, else the copyright splash; both go on to Begin.
public class Main : MonoBehaviour
{
    public GameObject m_privacyPrefab;
    public GameObject m_copyrightPrefab;

    public static bool IsBatterySaving = false;

    public static void SetApplicationTargetFrameRate(int frameRate)
    {
        Application.targetFrameRate = frameRate;
    }

    void Start()
    {
        Singleton<UserData>.Instance().Init();
        Singleton<GachaPoolManager>.Instance().Init();
        Singleton<ABManager>.Instance().Init();
        SingletonBehaviour<GameController>.Instance().Init();
        SingletonBehaviour<RoomLoader>.Instance().Init();
        GameController.LeaveBatterySaving();

        if (PlayerPrefs.GetInt("PrivacyPolicyAccept", 0) == 0)
        {
            Instantiate(m_privacyPrefab);
        }
        else
        {
            Instantiate(m_copyrightPrefab);
        }
    }
}
