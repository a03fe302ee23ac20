/*
 * Scrolls the main texture offset of the renderer's shared material by vct_speed per second. Every
 * renderer using that material scrolls with it.
 */
using UnityEngine;

namespace LorbeVik
{

	public class MatUVChange : MonoBehaviour
	{
		private Material mat;
		public bool is_move = true;
		public Vector2 vct_speed = Vector2.zero;
		private Vector2 vct_curUV = Vector2.zero;

		private void Awake()
		{  
			if(mat == null)
			{
				var render = transform.GetComponent<Renderer>();
				mat = render != null ? GetMaterial(render) : null;
			}
			if(mat != null)
			{
				SetImageMat();
			}
		}
		private void Update()
		{
			if(!is_move || mat == null)
			{
				return;
			}
			vct_curUV += vct_speed * Time.deltaTime;

			// Wraps each component into (-1, 1), keeping its sign. For example, speed (0.5, 0)
			// after 3 s gives 1.5, which wraps to 0.5.
			vct_curUV.x = vct_curUV.x % 1f;
			vct_curUV.y = vct_curUV.y % 1f;

			SetImageMat();
		}

		private void SetImageMat()
		{
			mat.mainTextureOffset = vct_curUV;
		}

		public Material GetMaterial(Renderer render)
		{
			// The shared material is returned, so offsets are not applied to a per-renderer copy.
			return render.sharedMaterial;
		}



	}
}
