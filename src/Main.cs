using UnityEngine;

// The first scene's boot component: sets up what GameController.Begin relies on, then shows the
// privacy consent until it is accepted, else the copyright splash; both go on to Begin.
public class Main : MonoBehaviour
{
    // the consent and the splash wait inactive in the scene
    public GameObject m_privacy;
    public GameObject m_copyright;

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

        if (PlayerPrefs.GetInt("PrivacyPolicyAccept", 0) == 0)
        {
            m_privacy.SetActive(true);
        }
        else
        {
            m_copyright.SetActive(true);
        }
    }
}
