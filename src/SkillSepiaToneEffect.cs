using UnityEngine;


public class SkillSepiaToneEffect : SkillBase
{
	public Shader m_prefabShader;

	private void Start()
	{
		Camera.main.gameObject.AddComponent<SepiaToneEffect>();
		SepiaToneEffect component = Camera.main.GetComponent<SepiaToneEffect>();
		if (component != null)
		{
			component.shader = Instantiate(m_prefabShader);
		}
	}

	private void OnDestroy()
	{
		SepiaToneEffect component = Camera.main.GetComponent<SepiaToneEffect>();
		if (component != null)
		{
			Destroy(component);
		}
	}
}
