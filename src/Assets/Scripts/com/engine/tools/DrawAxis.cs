/*
 * Draws a colored axis gizmo at the object's position every frame with Debug.DrawLine: red for X,
 * green for Y and blue for Z, each length units long, along either the world axes or the object's
 * own rotated axes.
 */
using UnityEngine;

namespace Assets.Scripts.com.engine.tools
{
	internal class DrawAxis : MonoBehaviour
	{
		public Space space = Space.World;
		public int length = 3;
		private void Update()
		{
			if(space == Space.World)
			{
				Debug.DrawLine(transform.position, transform.position + Vector3.right * length, Color.red);
				Debug.DrawLine(transform.position, transform.position + Vector3.up * length, Color.green);
				Debug.DrawLine(transform.position, transform.position + Vector3.forward * length, Color.blue);
			}
			else
			{
				// Space.Self lands here, so the lines turn with the object's rotation.
				Debug.DrawLine(transform.position, transform.position + transform.right * length, Color.red);
				Debug.DrawLine(transform.position, transform.position + transform.up * length, Color.green);
				Debug.DrawLine(transform.position, transform.position + transform.forward * length, Color.blue);
			}
		}
	}
}
