// Stand-in for UnityEngine.LayerMask: the project's layer names and their numbers.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // the engine's built-in layers and the layers the game's code names
        static readonly string[] s_names = new string[32];

        static LayerMask()
        {
            s_names[0] = "Default";
            s_names[1] = "TransparentFX";
            s_names[2] = "Ignore Raycast";
            s_names[4] = "Water";
            s_names[5] = "UI";
            s_names[8] = "Floor";
            s_names[9] = "Player";
            s_names[10] = "Enemy";
            s_names[11] = "HazardNoKill";
            s_names[19] = "Slime";
        }

        public static int NameToLayer(string layerName) { return Array.IndexOf(s_names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_names[layer] ?? "" : ""; }
    }
}
