using UnityEngine;


public class SkillSepiaToneEffect : SkillBase
{
	public Shader m_prefabShader;

	// set by Start: a copy whose scripts are destroyed before it starts (a carousel tube's) leaves the camera alone
	private bool m_started;

	private void Start()
	{
		m_started = true;
		Camera.main.gameObject.AddComponent<SepiaToneEffect>();
		SepiaToneEffect component = Camera.main.GetComponent<SepiaToneEffect>();
		if (component != null)
		{
			component.shader = Instantiate(m_prefabShader);
		}
	}

	private void OnDestroy()
	{
		SepiaToneEffect component = Camera.main ? Camera.main.GetComponent<SepiaToneEffect>() : null;
		if (m_started && component != null)
		{
			Destroy(component);
		}
	}
}
