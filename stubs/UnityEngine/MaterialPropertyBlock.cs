// Stands in for UnityEngine.MaterialPropertyBlock: per-renderer shader values set by property id.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();

        public void SetFloat(int nameID, float value) { m_floats[nameID] = value; }
    }
}
