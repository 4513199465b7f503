using UnityEngine;

/// <summary>
/// The second-chance wheel (SkillBirdNana, SkillIceQueen): the pointer spins and stops in the
/// winning part, whose size is the chance, when the result is a win, then the skill hears
/// RouletteOnStop and the wheel goes away. Runs in real time, as the game may be paused meanwhile.
/// </summary>
public class Roulette : MonoBehaviour
{
    [SerializeField]
    private Transform m_pointer;
    [SerializeField]
    private Transform m_winArea;
    [SerializeField]
    private float m_spinTime = 2f;
    [SerializeField]
    private float m_spinSpeed = 720f;
    [SerializeField]
    private float m_showResultTime = 0.5f;

    private SkillBase m_owner;
    private float m_stopAngle;
    private float m_timer;
    private bool m_spinning = false;

    public void Init(bool result, SkillBase owner, float currentRatio)
    {
        m_owner = owner;
        float winAngle = 360f * Mathf.Clamp01(currentRatio);
        if (m_winArea != null)
        {
            m_winArea.localScale = new Vector3(Mathf.Clamp01(currentRatio), 1f, 1f);
        }
        // The winning part spans 0..winAngle.
        m_stopAngle = result ? UnityEngine.Random.Range(0f, winAngle) : UnityEngine.Random.Range(winAngle, 360f);
        m_timer = m_spinTime;
        m_spinning = true;
    }

    void Update()
    {
        if (!m_spinning)
        {
            return;
        }

        m_timer -= Time.unscaledDeltaTime;
        if (m_timer > 0f)
        {
            if (m_pointer != null)
            {
                m_pointer.Rotate(0f, 0f, -m_spinSpeed * Time.unscaledDeltaTime);
            }
            return;
        }

        m_spinning = false;
        if (m_pointer != null)
        {
            m_pointer.localRotation = Quaternion.Euler(0f, 0f, -m_stopAngle);
        }
        Invoke("Stop", m_showResultTime);
    }

    void Stop()
    {
        if (m_owner != null)
        {
            m_owner.SendMessage("RouletteOnStop");
        }
        Destroy(gameObject);
    }
}
