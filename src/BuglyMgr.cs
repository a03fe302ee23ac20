using UnityEngine;

/// <summary>
/// 崩溃上报
/// </summary>
public class BuglyMgr : MonoBehaviour
{
}
