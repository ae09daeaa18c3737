/*
 * Shows the frame rate in debug screen slot 0. Update keeps the last deltaTime, and each
 * FixedUpdate turns it into frames per second.
 */
using UnityEngine;

/// <summary>
/// FPS値を表示
/// </summary>
public class FPSCount : MonoBehaviour
{
    float delta;

    void Update()
    {
        // デルタタイム保存
        delta = Time.deltaTime;
    }

    void FixedUpdate()
    {
        // For example, a delta of 0.016 gives 62.5, shown as "FPS:62.5".
        float fps = 1.0f / delta;
        string text = string.Format("FPS:{0:F1}", fps);
        DebugScreen.setText(0, text);
    }
}
