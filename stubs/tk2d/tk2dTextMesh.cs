// Stand-in for tk2dTextMesh (2D Toolkit): a text mesh, here the holder of its text.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] string _text = "";

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }
}
