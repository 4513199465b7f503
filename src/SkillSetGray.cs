using UnityEngine;

public class SkillSetGray : SkillBase
{
    public Shader m_prefabShader;

    // set by Start: a copy whose scripts are destroyed before it starts (a carousel tube's) leaves the camera alone
    private bool m_started;

    private void Start()
    {
        m_started = true;
        Camera.main.gameObject.AddComponent<GrayscaleEffect>();
        GrayscaleEffect component = Camera.main.GetComponent<GrayscaleEffect>();
        if (component != null)
        {
            component.shader = Instantiate(m_prefabShader);
        }
    }

    private void OnDestroy()
    {
        GrayscaleEffect component = Camera.main ? Camera.main.GetComponent<GrayscaleEffect>() : null;
        if (m_started && component != null)
        {
            Destroy(component);
        }
    }
}
