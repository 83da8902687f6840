/*
 * In Awake, disables the VisualEffect and Light2D on this object unless
 * Define.systemValue.closeSomeVFX equals 1; the check runs once, so a later change to that setting
 * does not turn them back on.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.VFX;

public class NoGPUHider : MonoBehaviour
{
    void Awake()
    {
        if (Define.systemValue.closeSomeVFX != 1){
            VisualEffect visualEffect = GetComponent<VisualEffect>();
            if (visualEffect != null){
                visualEffect.enabled = false;
            }
            Light2D light = GetComponent<Light2D>();
            if (light != null){
                light.enabled = false;
            }
        }
    }
}
