// Stands in for UnityEngine.LayerMask: a bit mask over the stand-in's layer table.
namespace UnityEngine
{
    /// <summary>
    /// Wraps an int mask; NameToLayer looks names up in StandIn.layers.
    /// </summary>
    public struct LayerMask
    {
        int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask m)
        {
            return m.mask;
        }

        public static implicit operator LayerMask(int v)
        {
            return new LayerMask { mask = v };
        }

        public static int NameToLayer(string layerName)
        {
            foreach (var pair in StandIn.layers)
            {
                if (pair.Value == layerName)
                    return pair.Key;
            }
            return -1;
        }
    }
}
