/*
 * Plays a sprite-sheet animation by moving a material's texture offset across a grid of
 * divisionCountX by divisionCountY frames. Start picks or clones the material and sets tiling.
 * Update advances index at speed frames per second, and SetMaterilTextureUV turns the index into a
 * UV offset. Play mode decides what happens after the last frame.
 */
using UnityEngine;
/// <summary>
/// 精灵简易动画播放
/// </summary>
public class SimpleSpriteAnimation : MonoBehaviour
{
	public enum PlayMode
	{
		Loop = 1,
		Once = 2,
		OnceAndHide = 3
	}

	public float index;								// 当前贴图的索引值
	public PlayMode playMode = PlayMode.Loop;		// 贴图动画的播放模式
	public float speed = 30;						// 播放速度
	public int divisionCountX = 1;					// 横轴每一行贴图的切分数量
	public int divisionCountY = 1;					// 纵轴的切分行数

	public bool isShareMat = true;					// 是否开启多个   动画之间的 材质共享
	public bool isChangeTiling = true;				// 是否变化和 材质 Tiling 长度
	public int matIndex;							// 材质 Element 索引
	private void Start()
	{
		var _renderer = GetComponent<Renderer>();

		if(_renderer == null)
		{
			return;
		}
		stop = false;
		if(isShareMat)
		{
			// Shared mode edits the material every renderer using it shares, so those renderers
			// animate in step.
			mat = _renderer.sharedMaterials[matIndex];
		}
		else
		{
			Material[] mats = _renderer.sharedMaterials;
			// Clones the material into the renderer's array so this animation does not change
			// other objects.
			mats[matIndex] = new Material(mats[matIndex]);
			_renderer.sharedMaterials = mats;
			mat = mats[matIndex];
		}

		if(mat == null)
		{
			Debug.LogWarning(gameObject.name + " 材质丢失");
			return;
		}

		if(isChangeTiling)
		{
			// Scales the texture so one cell fills the surface. For example, 4x2 gives tiling
			// (0.25, 0.5).
			mat.mainTextureScale = new Vector2(1.0f / divisionCountX, 1.0f / divisionCountY);
			
		}
		SetMaterilTextureUV();

	}

	private void OnEnable()
	{
		stop = false;
	}

	private void Update()
	{
		if(stop)
		{
			return;
		}
		// Snaps a fractional index from the inspector to an integer, so 2.95 becomes 3 and 2.5
		// becomes 2.
		index = (int) (index + 0.1);
		if(speed == 0)
		{
			// With speed 0 the frame only changes when index is set from outside.
			if(prevIndex != index)
			{
				SetMaterilTextureUV();
			}
		}
		else
		{
			// At most one frame is advanced per Update. Speed 30 steps after more than about 0.033
			// s.
			if(Time.time - elapsedTime > 1.0f / speed)
			{
				elapsedTime = Time.time;

				NextIndex();

				SetMaterilTextureUV();
			}
		}
	}

	private void NextIndex()
	{
		index++;
		if(index >= divisionCountX * divisionCountY)
		{
			// Wraps to frame 0. In Once mode Update still shows frame 0 and then halts.
			// OnceAndHide deactivates the object, and OnEnable clears stop when it is shown again.
			index = 0;

			if(playMode == PlayMode.Once)
			{
				stop = true;
			}
			else if(playMode == PlayMode.OnceAndHide)
			{
				gameObject.SetActive(false);
			}
		}
	}


	private float elapsedTime;
	private Material mat;
	private float prevIndex = -1;
	private bool stop;

	private void SetMaterilTextureUV()
	{
		if(mat == null)
		{
			return;
		}
		var index = (int)this.index;
		var u = (float)(index % divisionCountX) / divisionCountX;
		// Rows are counted from the top. For a 4x2 grid, index 5 gives u = 0.25 and v = 1 - 2/2 =
		// 0, which is the bottom row.
		var v = 1 - (float)(1 + index / divisionCountX) / divisionCountY;

		mat.mainTextureOffset = new Vector2(u, v);

		prevIndex = this.index;
	}
}
