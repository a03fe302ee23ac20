using UnityEngine;

/// <summary>
/// 检测脚下地面的高度
/// </summary>
public class InterActive : MonoBehaviour
{
    /// <summary>
    /// Height of the ground hit straight below within distance; the own height when nothing is hit.
    /// </summary>
    public float checkGround(float distance)
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, distance))
        {
            return hit.point.y;
        }
        return transform.position.y;
    }
}
