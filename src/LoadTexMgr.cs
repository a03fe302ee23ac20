using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按距离加载贴图的管理器
/// </summary>
public class LoadTexMgr : MonoBehaviour
{
    public List<LoadTexItem> list = new List<LoadTexItem>();

    /// <summary>
    /// The manager on the active object of that name, or null.
    /// </summary>
    public static LoadTexMgr GetLoadTexMgrCompoent(string name)
    {
        GameObject go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<LoadTexMgr>();
    }

    public LoadTexItem GetLoadTexItem(string path)
    {
        return list.Find(item => item.path == path);
    }

    /// <summary>
    /// Sets each item's minDistance from position and orders the list nearest first.
    /// </summary>
    public void Sort(Vector3 position)
    {
        for (int i = 0; i < list.Count; i++)
        {
            LoadTexItem item = list[i];
            item.minDistance = float.MaxValue;
            for (int j = 0; j < item.list.Count; j++)
            {
                item.minDistance = Mathf.Min(item.minDistance, Vector3.Distance(position, item.list[j].transform.position));
            }
        }
        list.Sort((a, b) => a.minDistance.CompareTo(b.minDistance));
    }
}
