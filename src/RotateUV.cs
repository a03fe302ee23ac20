/*
 * Rotates a material's UVs about mRotationCenter by pushing a matrix into the shader property
 * "_Rotation" every frame.
 */
using UnityEngine;

public class RotateUV : MonoBehaviour
{
 	private Renderer myRenderer;
	public float mfSpeed = 10;
	public Vector2 mRotationCenter = new Vector2(0.5f, 0.5f);
	// Use this for initialization
	void Start()
	{
		myRenderer = GetComponent<Renderer>();
	}

	// Update is called once per frame
	void Update()
	{
		// The angle grows with Time.time, so mfSpeed 10 turns the UVs 10 degrees per second.
		Quaternion q = Quaternion.Euler(0, 0, Time.time * mfSpeed);
		Matrix4x4 trs = Matrix4x4.TRS(Vector3.zero, q, Vector3.one);
		Matrix4x4 mat1 = Matrix4x4.TRS(-mRotationCenter, Quaternion.identity, Vector3.one);
		Matrix4x4 mat2 = Matrix4x4.TRS(mRotationCenter, Quaternion.identity, Vector3.one);
		// The matrices apply right to left: shift the center to the origin, rotate, then shift
		// back.
		myRenderer.sharedMaterial.SetMatrix("_Rotation",  mat2 * trs * mat1);
	}
}
