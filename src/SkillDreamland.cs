/*
 * While the skill exists, it parents a copy of the dreamland prefab to the main camera and routes
 * the global AudioSource through a mixer group. On destroy, it removes that copy and clears the
 * mixer group.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class SkillDreamland : SkillBase
{
	public GameObject m_dreamland;

	public AudioMixerGroup m_audioMixer;

	public Vector3 m_offset = Vector3.zero;

	// set by Start: a copy whose scripts are destroyed before it starts (a carousel tube's) leaves the camera alone
	private bool m_started;

	private void Start()
	{
		this.m_started = true;
		this.Init();
	}

	private void Init()
	{
		GameObject mainCamera = Camera.main.gameObject;
		GameObject clouds = UnityEngine.Object.Instantiate<GameObject>(this.m_dreamland);
		if (mainCamera && clouds)
		{
			clouds.transform.SetParent(mainCamera.transform);
			clouds.transform.localPosition = this.m_offset;
			clouds.transform.localScale = Vector3.one;
		}
		GameObject global = Singleton<GameManager>.Instance().GetGlobal();
		if (global)
		{
			global.GetComponent<AudioSource>().outputAudioMixerGroup = this.m_audioMixer;
			global.GetComponent<AudioSource>().Play();
		}
	}

	private void OnDestroy()
	{
		Camera main = Camera.main;
		// The copy is found by Unity's clone name, so this only finds it if the prefab is named
		// CameraEffectsClouds.
		Transform clouds = (main != null) ? main.transform.Find("CameraEffectsClouds(Clone)") : null;
		if (this.m_started && clouds != null)
		{
			UnityEngine.Object.Destroy(clouds.gameObject);
		}
		GameObject global = Singleton<GameManager>.Instance().GetGlobal();
		if (this.m_started && global)
		{
			global.GetComponent<AudioSource>().outputAudioMixerGroup = null;
			// Play is called after each routing change, restarting the global clip.
			global.GetComponent<AudioSource>().Play();
		}
	}
}
