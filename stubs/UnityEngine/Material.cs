// Stands in for UnityEngine.Material: a shader and its main colour.
namespace UnityEngine
{
    public class Material : Object
    {
        Shader m_shader;
        Color m_color = Color.white;

        public Material(Shader shader)
        {
            m_shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            m_shader = source.m_shader;
            m_color = source.m_color;
            name = source.name;
        }

        public Shader shader
        {
            get { return m_shader; }
            set { m_shader = value; }
        }

        /// <summary>
        /// Only a stored field here; Unity sets the shader's _Color property and logs an error when
        /// the shader lacks one.
        /// </summary>
        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }
    }
}
