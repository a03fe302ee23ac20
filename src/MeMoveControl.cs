/*
 * Shared movement state: a direction, and whether moving is allowed (false until set).
 */
using UnityEngine;

public static class MeMoveControl
{
    public static Vector3 direction;
    public static bool isCanMove;
}
