/*
 * Sets the sprite name from the UIProgressBar on the same object: the first range threshold at or
 * above the bar value picks the entry. A value above every threshold picks index range.Length, so
 * spriteName needs one more entry than range. For example, with range {0.3, 0.7}, a value of 0.5
 * gives index 1 and 0.9 gives index 2.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Slider Sprites")]
public class UISliderSprites : MonoBehaviour
{
	public UISprite sprite;

	public string[] spriteName;
	
	public float[] range;

	private int index = 0;

	private UIProgressBar mBar;
	
	/// <summary>
	/// -1 never equals a bar value between 0 and 1, so the first Update always applies a sprite.
	/// </summary>
	private float barVal = -1;

	void Start(){
		mBar = GetComponent<UIProgressBar>();
		Update();
	}

	// Update is called once per frame
	void Update ()
	{
		if (sprite == null || spriteName.Length == 0 || range == null || range.Length == 0)
			return;
		
		if(barVal == mBar.value)
			return;
		barVal = mBar.value;
		index = GetIndex(mBar.value);

		if (sprite.spriteName != spriteName[index])
		{
			sprite.spriteName = spriteName[index];
		}
	}

	private int GetIndex(float val){
		for(int i = 0; i < range.Length; i++){
			if(val <= range[i]){
				return i;
			}
		}
		return range.Length;
	}
}
