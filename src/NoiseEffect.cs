using UnityEngine;

// Camera image effect (film grain) on the main camera, switched on and off by SkillNoiseEffect
// through its enabled flag. There is no renderer here.
public class NoiseEffect : MonoBehaviour
{
}
