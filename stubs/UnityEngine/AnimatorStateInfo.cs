// Stands in for UnityEngine.AnimatorStateInfo: which state a layer of an Animator is in.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string m_name;
        readonly int m_hash;

        internal AnimatorStateInfo(string name, int hash)
        {
            m_name = name;
            m_hash = hash;
        }

        public bool IsName(string name)
        {
            if (m_name != null) return m_name == name;
            return name != null && Animator.NameHash(name) == m_hash;
        }
    }
}
