using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面上的模型：渲染顺序跟随所在的 UIPanel
/// </summary>
public class UIModel : MonoBehaviour
{
    public List<Renderer> mrList = new List<Renderer>();
    /// <summary>
    /// Offset of each renderer of mrList above the panel's sortingOrder.
    /// </summary>
    public int[] sortOrders = new int[0];

    public void UpdateDrawCall(UIPanel panel)
    {
        for (int i = 0; i < mrList.Count; i++)
        {
            mrList[i].sortingOrder = panel.sortingOrder + sortOrders[i];
        }
    }
}
