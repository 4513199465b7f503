// Stands in for UnityEngine.AudioClip: a named sound asset with its length in seconds (no sample data).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_length;

        public AudioClip() { }

        // length in seconds; a placeholder clip has none
        public float length
        {
            get { return m_length; }
            internal set { m_length = value; }
        }
    }
}
