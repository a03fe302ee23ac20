using UnityEngine;

/// <summary>
/// 显示按距离加载的贴图：放在带 Renderer 的物体上
/// </summary>
public class LoadTex : MonoBehaviour
{
    /// <summary>
    /// Puts the texture on the renderer's material; null takes it off.
    /// </summary>
    public void SetTex(Texture2D tex)
    {
        GetComponent<Renderer>().sharedMaterial.mainTexture = tex;
    }
}
