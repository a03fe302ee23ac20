/*
 * Shakes this transform's local position along one of its own axes for a fixed time after the
 * component is enabled, then restores the start position and calls a Lua callback once. It starts
 * disabled, so enabling it is what starts a shake.
 */
using UnityEngine;
using LuaInterface;

public class CameraShake : MonoBehaviour 
{
    public LuaFunction callback;

	void  Awake () 
    {
        this.enabled = false;
	}

    float startTime;
    float curTime;
    float endTime;

    /// <summary>
    /// 速度
    /// </summary>
    public float angle = 8f;

    /// <summary>
    /// 振幅
    /// </summary>
    public float amplitude = 8f;

    /// <summary>
    /// 总帧数
    /// </summary>
    public int totalFrame = 30;

    /// <summary>
    /// 震动方向1：自身X轴2：自身Y轴3：自身Z轴
    /// </summary>
    public int dirType = 3;

    /// <summary>
    /// 1帧时间
    /// </summary>
    [HideInInspector]
    public float CfgFrameTime = 0.033333335f;

    Vector3 deltaPos = Vector3.zero;
    Vector3 originPos = Vector3.zero;

    void OnEnable()
    {
        curTime = startTime = Time.time;

        // With the defaults, 30 frames times 0.033333335 s gives a one-second shake.
        endTime = totalFrame * CfgFrameTime + startTime;

        originPos = transform.localPosition;
    }
	
	// Update is called once per frame
	void Update () 
    {
		curTime = Time.time;
        if (curTime > endTime)
        {
            transform.localPosition = originPos;

            if (callback != null)
            {
                callback.Call();
                // The callback is cleared so later shakes do not call it again unless it is set
                // anew.
                callback = null;
            }
            enabled = false;
        }
        else
        {
            transform.localPosition = originPos - deltaPos;
            // The offset is the chosen axis times sin(angle*10*time) times amplitude/100; the
            // defaults give up to 0.08 units at 80 radians per second.
            deltaPos = GetDir() * Mathf.Sin(angle * 10 * Time.time) * amplitude / 100;
            transform.localPosition = originPos + deltaPos;
        }
	}

    Vector3 GetDir()
    {
        if (dirType == 1)
        {
            return transform.right;
        }
        else if (dirType == 2)
        {
            return transform.up;
        }
        else
        {
            return transform.forward;
        }
    }
}
