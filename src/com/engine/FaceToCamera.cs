/*
 * Turns this object toward a target every LateUpdate. Without a target, it uses the engine's main
 * camera. It either looks at the target with one axis held, or copies the target's Euler angles
 * with one component zeroed. ExecuteInEditMode makes it run in the editor as well.
 */
using UnityEngine;

namespace com.engine
{
	[ExecuteInEditMode]
	internal class FaceToCamera : MonoBehaviour
	{
		public enum LockAxis
		{
			NONE = 0,
			X = 1,
			Y = 2,
			Z = 3
		}

		public Transform target;
		public Space space;
		public bool lookAt = true;
		public LockAxis lockAxis = LockAxis.Y;
		

		private void Start()
		{
			if(target == null && Engine.instance != null)
			{
				target = Engine.instance.mainCamera.transform;
			}
		}

		/// <summary>
		/// Runs in LateUpdate so it reacts after targets have moved in Update.
		/// </summary>
		private void LateUpdate()
		{
			if(target == null)
			{
				return;
			}

			if(lookAt == true)
			{
				if(space == Space.World)
				{
					var temp = target.position;
					if(lockAxis == LockAxis.X)
					{
						temp.x = transform.position.x;
					}
					else if(lockAxis == LockAxis.Y)
					{
						// Copying this object's own height makes the look point level, so the
						// object turns only about Y.
						temp.y = transform.position.y;
					}
					else if(lockAxis == LockAxis.Z)
					{
						temp.z = transform.position.z;
					}
					transform.LookAt(temp);
				}
				else
				{
					// In local mode the target is moved into this object's space, the locked
					// component is zeroed there, and the point is moved back to world space for
					// LookAt with the object's own up vector.
					var pointInCameraSpace = transform.InverseTransformPoint(target.position);

					if(lockAxis == LockAxis.X)
					{
						pointInCameraSpace.x = 0;
					}
					else if(lockAxis == LockAxis.Y)
					{
						pointInCameraSpace.y = 0;
					}
					else if(lockAxis == LockAxis.Z)
					{
						pointInCameraSpace.z = 0;
					}

					var targetPoint = transform.TransformPoint(pointInCameraSpace);
					transform.LookAt(targetPoint, transform.up);
				}
			}
			else
			{
				// When lookAt is off, the target's rotation is mirrored with the locked Euler
				// component set to 0.
				var temp =  target.rotation.eulerAngles;
				if(lockAxis == LockAxis.X)
				{
					temp.x = 0;
				}
				else if(lockAxis == LockAxis.Y)
				{
					temp.y = 0;
				}
				else if(lockAxis == LockAxis.Z)
				{
					temp.z = 0;
				}
				transform.eulerAngles = temp;
			}

		}


	}
}
