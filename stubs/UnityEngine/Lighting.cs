// Stands in for UnityEngine's lightmap and lighting settings, UnityEngine.Rendering's enums and SphericalHarmonicsL2, StaticBatchingUtility.
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Skybox = 0,
        Custom = 4
    }

    public enum DefaultReflectionMode
    {
        Skybox = 0,
        Custom = 1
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
        public static float ambientIntensity = 1;
        public static SphericalHarmonicsL2 ambientProbe;
        public static DefaultReflectionMode defaultReflectionMode;
        public static int defaultReflectionResolution = 128;
        public static int reflectionBounces = 1;
        public static float reflectionIntensity = 1;
    }

    public static class StaticBatchingUtility
    {
        // Marks the mesh renderers under the root as batched together.
        public static void Combine(GameObject staticBatchRoot)
        {
            foreach (MeshRenderer r in staticBatchRoot.GetComponentsInChildren<MeshRenderer>())
            {
                r.isPartOfStaticBatch = true;
            }
        }
    }
}
