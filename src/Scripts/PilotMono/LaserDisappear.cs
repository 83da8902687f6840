/*
 * Each time it is enabled, places this effect at the midpoint of the parent line's first and last
 * points and sets BoxSize to their distance. For example, points (0,0,0) and (10,0,0) give
 * position (5,0,0) and BoxSize 10.
 */
using UnityEngine;

public class LaserDisappear : MonoBehaviour
{
    LineRenderer laser;
    UnityEngine.VFX.VisualEffect vfx;

    private void Awake()
    {
        laser = GetComponentInParent<LineRenderer>();
        vfx = GetComponent<UnityEngine.VFX.VisualEffect>();
    }

    private void OnEnable()
    {
        transform.position = (laser.GetPosition(0) + laser.GetPosition(laser.positionCount - 1)) / 2;
        vfx.SetFloat("BoxSize", Vector3.Distance(laser.GetPosition(0), laser.GetPosition(laser.positionCount - 1)));
    }
}
