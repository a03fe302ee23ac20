using UnityEngine;

/// <summary>
/// AppsFlyer 统计
/// </summary>
public class AppsFlyerMgr : MonoBehaviour
{
}
