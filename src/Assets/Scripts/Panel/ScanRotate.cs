/*
 * Spins the object about Z at one turn every time seconds, and restarts from zero each time it is
 * enabled.
 */
using UnityEngine;

/// <summary>
/// 扫描条：激活后从0度开始旋转，time秒转一圈
/// </summary>
public class ScanRotate : MonoBehaviour
{
    public float time = 1f;
    private float angle;

    private void OnEnable()
    {
        angle = 0;
        transform.localEulerAngles = Vector3.zero;
    }

    private void Update()
    {
        // With time 2 and a 0.5 second frame, the angle grows by 90 degrees; the modulo keeps it
        // below 360.
        angle = (angle + 360f * Time.deltaTime / time) % 360f;
        transform.localEulerAngles = new Vector3(0, 0, angle);
    }
}
