/*
 * Keeps this renderer's material on the shader named by m_targetShader. Before each render it
 * compares shader names and, when they differ, swaps in the result of Shader.Find, so a new
 * TargetShader takes effect on the next render.
 */
using UnityEngine;

public class SetTargetShader : MonoBehaviour 
{
    private Renderer m_renderer;
    [SerializeField]
    private string   m_targetShader;
    public string TargetShader 
    { 
        get { return m_targetShader; } 
        set
        {
            if (m_targetShader != value)
            {
                m_targetShader = value;
            }
        }
    }

    void Start()
    {
        m_renderer = this.GetComponent<Renderer>();
    }

    void OnWillRenderObject()
    {
        changeShader();
    }

    private void changeShader()
    {
        // Reading Renderer.material gives this renderer its own material instance.
        if(m_renderer && !m_renderer.material.shader.name.Equals(m_targetShader))
        {
            m_renderer.material.shader = Shader.Find(m_targetShader);
        }
    }
}
