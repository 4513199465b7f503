// Stands in for UnityEngine.Shader: a shader known by name, and the property-name-to-id table.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_propertyIds = new Dictionary<string, int>();

        // every shader the game names ships with the build, so Find answers one per name
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader shader;
            if (!s_shaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                s_shaders[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_propertyIds.TryGetValue(name, out id))
            {
                id = s_propertyIds.Count + 1;
                s_propertyIds[name] = id;
            }
            return id;
        }
    }
}
