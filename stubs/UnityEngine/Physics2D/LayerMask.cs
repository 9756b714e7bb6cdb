// Stand-in for the Unity engine: layer masks and layer names (a new name gets the next free layer).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
        { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
        static int s_nextLayer = 6;

        int _mask;

        public int value { get => _mask; set => _mask = value; }

        public static implicit operator int(LayerMask mask) => mask._mask;
        public static implicit operator LayerMask(int value) => new LayerMask { _mask = value };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            if (s_layers.TryGetValue(layerName, out int layer)) return layer;
            if (s_nextLayer > 31) return -1;
            // Unity returns -1 for a name that is not set up as a layer, instead of assigning one.
            s_layers[layerName] = s_nextLayer;
            return s_nextLayer++;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
