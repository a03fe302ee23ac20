/*
 * Shows the smoothed frame time and FPS in a GUI box. Update maintains a moving average, and OnGUI
 * refreshes the displayed numbers every 11 calls.
 */
using UnityEngine;
using System.Text;

public class ShowFPS : MonoBehaviour
{
    StringBuilder sb = new StringBuilder();
    /// <summary>
    /// These are static, so all instances share the average and the counter.
    /// </summary>
    static float milliSecond;
    static float fps;
    static float deltaTime = 0.0f;

    static int count = 0;

    void OnGUI()
    {
        count++;
        if (count > 10)
        {
            count = 0;
            milliSecond = deltaTime * 1000.0f;
            fps = 1.0f / deltaTime;
        }
        sb.Remove(0, sb.Length);
        sb.AppendFormat("：{0:0.0} ms ({1:0.} 帧每秒)", milliSecond, fps);

        GUILayout.Box(sb.ToString());
    }

    void Update()
    {
        // Exponential moving average that moves 10% of the way toward each new frame time.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }
}
