// Stands in for UnityEngine's lightmap and lighting settings, UnityEngine.Rendering's enums and SphericalHarmonicsL2, StaticBatchingUtility.
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Custom
    }

    public enum DefaultReflectionMode
    {
        Custom
    }

    // The ambient light probe; the game only passes it on, nothing reads its coefficients.
    public struct SphericalHarmonicsL2
    {
    }
}

namespace UnityEngine
{
    public class LightProbes : Object
    {
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
        public static LightProbes lightProbes;
    }

    public static class RenderSettings
    {
        public static AmbientMode ambientMode;
        public static Color ambientLight;
        public static float ambientIntensity;
        public static SphericalHarmonicsL2 ambientProbe;
        public static DefaultReflectionMode defaultReflectionMode;
        public static int defaultReflectionResolution;
        public static int reflectionBounces;
        public static float reflectionIntensity;
    }

    public static class StaticBatchingUtility
    {
        // Batching is drawing work: nothing here draws, so nothing changes.
        public static void Combine(GameObject staticBatchRoot)
        {
        }
    }
}
