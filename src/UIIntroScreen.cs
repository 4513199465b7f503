using UnityEngine;

// 开场画面: shown while the room assets load; IsOver turns true once it has been shown for its
// time (the scientist's introduction waits for it), then the screen removes itself.
public class UIIntroScreen : MonoBehaviour
{
    public static bool IsOver = false;

    [SerializeField]
    private float m_showTime = 2f;

    void OnEnable()
    {
        IsOver = false;
        Invoke("Over", m_showTime);
    }

    void Over()
    {
        IsOver = true;
        SingletonBehaviour<UIManager>.Instance().DestroyUI(gameObject);
    }

    void OnDestroy()
    {
        IsOver = true;
    }
}
