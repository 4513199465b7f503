// Stands in for UnityEngine.MaterialPropertyBlock: per-renderer shader values set by property id.
namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        // no shader runs here
        public void SetFloat(int nameID, float value) { }
    }
}
