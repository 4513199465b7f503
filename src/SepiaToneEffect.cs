using UnityEngine;

// Camera image effect that tints the screen sepia with its shader; added and removed by
// SkillSepiaToneEffect. There is no renderer here: the component keeps its settings.
public class SepiaToneEffect : MonoBehaviour
{
    public Shader shader;
}
