/*
 * Keeps this object at the target's world position plus a fixed offset every frame. SetTarget sets
 * that offset, either to zero or to the current gap, and applies it at once.
 */
using UnityEngine;

/// <summary>
/// 跟随目标，但相对目标来说永远保持固定距离
/// </summary>
public class FollowTarget : MonoBehaviour
{
	[SerializeField]
	private Transform _target;
	public Vector3 offset = Vector3.zero;		// 偏移量(强制偏移量)

	public Transform Target
	{
		get { return _target; }
	}

    void Update()
	{
		if(transform && _target)
		{
			if(_target.gameObject.activeInHierarchy)
			{
				transform.position = _target.position + offset;
			}
			else
			{
				// While the target is inactive, the object snaps to its parent's origin instead of
				// following.
				transform.localPosition = Vector3.zero;
			}
		}
	}
	/// <summary>
	/// 设置目标位置
	/// </summary>
	/// <param name="target"></param>
	/// <param name="relative">是否保持自身的坐标到目标的坐标的相对位置</param>
	public void SetTarget(Transform target, bool relative = false)
	{
		_target = target;
		if(relative)
		{
			// Keeps the current world gap. For example, self at (5,0,0) and target at (2,0,0)
			// gives an offset of (3,0,0).
			offset = transform.position - _target.position;
		}
		else
		{
			offset = Vector3.zero;
		}
		// Places the object right away instead of waiting for the next frame.
		Update();
	}

}
