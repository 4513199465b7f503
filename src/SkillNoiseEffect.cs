using UnityEngine;
using Random = UnityEngine.Random;

public class SkillNoiseEffect : SkillBase 
{
	// set by Start: a copy whose scripts are destroyed before it starts (a carousel tube's) leaves the camera alone
	private bool m_started;

	private void Start()
	{
		m_started = true;
		NoiseEffect noiseComp = Camera.main.GetComponent<NoiseEffect>();
		if (noiseComp != null)
		{
			noiseComp.enabled = true;
		}
		else
		{
			Debug.LogError("main camera don't have noise component!!!"); 
		}
	}

	private void OnDestroy()
	{
		if (m_started && Camera.main)
		{
			NoiseEffect noiseComp = Camera.main.GetComponent<NoiseEffect>();
			if (noiseComp != null)
			{
				noiseComp.enabled = false;
			}
		}
	}
}
