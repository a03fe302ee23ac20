using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一张贴图和显示它的物体
/// </summary>
[Serializable]
public class LoadTexItem
{
    public string path;
    /// <summary>
    /// Distance from the last sort position to the nearest LoadTex of the list.
    /// </summary>
    public float minDistance;
    public List<LoadTex> list = new List<LoadTex>();
    public bool isLoaded;

    public void SetTex(Texture2D tex)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetTex(tex);
        }
        isLoaded = true;
    }

    public void ReleaseTex()
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetTex(null);
        }
        isLoaded = false;
    }
}
