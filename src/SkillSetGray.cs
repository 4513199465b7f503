using UnityEngine;

public class SkillSetGray : SkillBase
{
    public Shader m_prefabShader;

    private void Start()
    {
        Camera.main.gameObject.AddComponent<GrayscaleEffect>();
        GrayscaleEffect component = Camera.main.GetComponent<GrayscaleEffect>();
        if (component != null)
        {
            component.shader = Instantiate(m_prefabShader);
        }
    }

    private void OnDestroy()
    {
        GrayscaleEffect component = Camera.main.GetComponent<GrayscaleEffect>();
        if (component != null)
        {
            Destroy(component);
        }
    }
}
