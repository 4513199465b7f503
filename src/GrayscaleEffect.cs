using UnityEngine;

// Camera image effect that draws the screen in grey with its shader; added and removed by
// SkillSetGray. There is no renderer here: the component keeps its settings.
public class GrayscaleEffect : MonoBehaviour
{
    public Shader shader;
}
