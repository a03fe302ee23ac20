using UnityEngine;

/// <summary>
/// 框架组件的基类（ManagerWrap 在全局命名空间里引用它）
/// </summary>
public class Base : MonoBehaviour
{
}
