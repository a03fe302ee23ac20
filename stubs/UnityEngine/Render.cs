// Stands in for UnityEngine's Renderer, MeshRenderer, Material, Shader, Texture and Texture2D (data only, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] materials = new Material[0];

        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0);
        public int sortingOrder;

        public Material sharedMaterial
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set
            {
                if (materials.Length == 0) materials = new Material[1];
                materials[0] = value;
            }
        }

        // A copy of the array, as in Unity: writing into it changes nothing on the renderer.
        public Material[] sharedMaterials
        {
            get { return (Material[])materials.Clone(); }
            set { materials = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();

        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1, 1);

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            matrices = new Dictionary<string, Matrix4x4>(source.matrices);
        }

        public void SetMatrix(string name, Matrix4x4 value) { matrices[name] = value; }

        public Matrix4x4 GetMatrix(string name)
        {
            Matrix4x4 m;
            return matrices.TryGetValue(name, out m) ? m : new Matrix4x4();
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        // Every shader name is known; the same name gives the same shader while it lives.
        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                shaders[name] = s;
            }
            return s;
        }
    }

    public class Texture : Object
    {
    }

    // Blank: nothing reads its size or pixels.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }
}
