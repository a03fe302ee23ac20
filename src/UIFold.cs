/*
 * Slides a set of NGUI widgets between their captured anchor offsets and those offsets shifted by
 * a per-widget amount. A progress value moves toward a target of 0 or 1 at speed per second after
 * delayTime. InitData captures the anchors whenever the component is enabled while no animation is
 * playing. FoldOpen targets the shifted pose, FoldResume targets the original pose, and
 * FoldOpenReversed snaps to the shifted pose and animates back. Refresh applies the progress
 * value, and at either end it stops play and fires the one-shot callback. Disabling resets the
 * widgets to their original pose.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIFold : MonoBehaviour {

	[Serializable]
	public class FoldData
	{
		public UIWidget widget;
		[HideInInspector]public Vector4 normal_anchor;
		[HideInInspector]public Vector4  fold_anchor;
		/// <summary>
		/// x is added to both the left and right anchors and y to both the top and bottom anchors,
		/// so the widget moves without changing size.
		/// </summary>
		public Vector2  offset = Vector2.zero;
	}

	[Range(0, 100)]
	public float delayTime;
	public bool ignoreTimeScale;

	private Action callback;

	[Range(0.1f, 100f)]
	public float speed = 3;
	
	public List<FoldData> datas = new List<FoldData>();

	private bool    isPlay;
	private float   proportion;
	private float   target_proportion;
	private float   frameTime;
	private float   stayTime;
	
	void OnEnable()
	{
		if (!this.isPlay) 
		{
			InitData ();
		}
	}

	void OnDisable()
	{
		FordFinish();
	}

	// Update is called once per frame
	void Update () 
	{
		if(!this.isPlay)
			return;

		// With ignoreTimeScale the step is the real time since the previous frame; otherwise it is
		// Time.deltaTime, and play pauses while timeScale is zero or below.
		float delta = this.ignoreTimeScale ? (Time.realtimeSinceStartup - this.frameTime) : Time.deltaTime;
		if (this.ignoreTimeScale)
		{
			this.frameTime = Time.realtimeSinceStartup;
		}
		else if (Time.timeScale <= 0f)
		{
			return;
		}

		if (this.stayTime > 0f) 
		{
			this.stayTime -= delta;
			if (this.stayTime > 0f)
				return;
		}

		// With speed 3 and a 0.1 s step, the offset is 0.3, so the progress goes 0, 0.3, 0.6, 0.9
		// and then 1, snapping at the end because the remaining 0.1 is within one step.
		float offset = this.speed * delta;

		if (Mathf.Abs (this.target_proportion - this.proportion) <= offset)
		{
			this.proportion = this.target_proportion;
		} 
		else 
		{
			this.proportion += Mathf.Sign (this.target_proportion - this.proportion) * offset;
		}

		Refresh ();
	}

	public void FoldOpen()
	{
		target_proportion = 1;
		stayTime = this.delayTime;
		isPlay = true;
		frameTime = Time.realtimeSinceStartup;
	}

	public void SetCallBack(Action mCallback)
	{
		callback = mCallback;
	}

	public void FoldResume()
	{
		target_proportion = 0; 
		stayTime = this.delayTime;
		isPlay = true;
		frameTime = Time.realtimeSinceStartup;
	}

	//重新覆盖缩放效果
	public void InitData()
	{
		FoldData mData;

		for (int i = 0; i < datas.Count; i++) 
		{
			mData = datas [i];
			if (mData == null || mData.widget == null)
				continue;

			UIWidget widget = mData.widget;

			// This runs before the anchors are read, so any change it makes to them is included in
			// normal_anchor.
			if (widget.GetComponent<IPXAdaptation> () != null) {
				widget.GetComponent<IPXAdaptation> ().OnEnable();
			}

			mData.normal_anchor = new Vector4 (widget.leftAnchor.absolute, widget.rightAnchor.absolute, widget.topAnchor.absolute, widget.bottomAnchor.absolute);
			mData.fold_anchor = mData.normal_anchor;
			mData.fold_anchor.x += mData.offset.x;
			mData.fold_anchor.y += mData.offset.x;
			mData.fold_anchor.z += mData.offset.y;
			mData.fold_anchor.w += mData.offset.y;
		}

		proportion = 0;
		target_proportion = 0;
		stayTime = this.delayTime;
		frameTime = Time.realtimeSinceStartup;
		isPlay = false;
	}

	public void FoldOpenReversed()
	{
		proportion = 1;
		target_proportion = 1;

		// Snapping to the shifted pose skips the callback. Refresh also clears isPlay, which is
		// why isPlay is set only afterwards.
		Refresh (true);

		target_proportion = 0f;

		isPlay = true;
		stayTime = this.delayTime;
		frameTime = Time.realtimeSinceStartup;
	}

	private void FordFinish()
	{
		proportion = 0;
		target_proportion = 0;
		// Refresh runs with the callback enabled, so disabling the component fires a pending
		// callback.
		Refresh();
	}

	private void Refresh(bool _ignore_callBack = false)
	{
		if (datas.Count <=0) 
		{
			return;
		}

		float d = Mathf.Clamp01(proportion);

		FoldData mData = null;
		for (int i = 0; i < datas.Count; i++) 
		{
			mData = datas [i];
			if (mData == null || mData.widget == null)
				continue;

			if (d > 0f && d < 1f) {
				Vector4 range = mData.fold_anchor - mData.normal_anchor;
				Vector4 start = mData.normal_anchor;

				// The interpolated values are truncated to int; for example, start 10 with range
				// 25 at d 0.5 gives 22.
				mData.widget.leftAnchor.absolute = (int)(start.x + d * range.x);
				mData.widget.rightAnchor.absolute = (int)(start.y + d * range.y);
				mData.widget.topAnchor.absolute = (int)(start.z + d * range.z);
				mData.widget.bottomAnchor.absolute = (int)(start.w + d * range.w);
			} else {
				Vector4 anchoor = d <= 0  ? mData.normal_anchor : mData.fold_anchor;
				mData.widget.leftAnchor.absolute = (int)anchoor.x;
				mData.widget.rightAnchor.absolute = (int)anchoor.y;
				mData.widget.topAnchor.absolute = (int)anchoor.z;
				mData.widget.bottomAnchor.absolute = (int)anchoor.w;
			}
			mData.widget.ResetAndUpdateAnchors ();
		}

		if (Mathf.Abs (d) >= 1 || Mathf.Abs (d) <= 0) {
			this.isPlay = false;
			if (!_ignore_callBack) {
				if (callback != null) {
					callback ();
					callback = null;
				}
			}
		}

	}
}
