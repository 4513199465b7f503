using UnityEngine;
using Random = UnityEngine.Random;

public class SkillNoiseEffect : SkillBase 
{
	private void Start()
	{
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
		if (Camera.main)
		{
			NoiseEffect noiseComp = Camera.main.GetComponent<NoiseEffect>();
			if (noiseComp != null)
			{
				noiseComp.enabled = false;
			}
		}
	}
}
