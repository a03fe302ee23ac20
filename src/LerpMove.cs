/*
 * Each frame, eases position and rotation toward two target transforms by a fraction moveSpeed *
 * deltaTime of the remaining gap.
 */
using UnityEngine;
public class LerpMove : MonoBehaviour
{
	public Transform targetRota;
	public Transform target;
	public Transform startPosition;
	public float moveSpeed = 1f;
	private void Start()
	{
		// Holds this object's own transform, so each lerp starts from where the object currently
		// is.
		startPosition = transform;
	}
	private void Update()
	{
		if(target != null)
		{
			transform.transform.position = Vector3.Lerp(startPosition.position, target.position, moveSpeed * Time.deltaTime);
			transform.rotation = Quaternion.Slerp(transform.transform.rotation, targetRota.rotation, moveSpeed * Time.deltaTime);
		}
	}
}
