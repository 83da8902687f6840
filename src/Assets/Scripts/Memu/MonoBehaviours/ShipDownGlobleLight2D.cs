/*
 * Each time the object is enabled, it fades light2D from 0 up to lightValue over startTime with
 * the chosen ease. After waiting interval seconds, it fades linearly back to 0 over endTime and
 * then deactivates its GameObject, so enabling it again replays the whole sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class ShipDownGlobleLight2D : MonoBehaviour
{
    public Light2D light2D;
    public float startTime;
    public float endTime;
    public float interval;
    public Ease ease;
    public float lightValue;
    private void OnEnable() {
        light2D.intensity = 0f;
        float value = 0;
        DOTween.To(()=> value, end => value = end, lightValue, startTime)
        .SetEase(ease)
        .OnUpdate(()=>light2D.intensity = value)
        .OnComplete(()=>{
            value = lightValue;
            DOTween.To(()=> value, end => value = end, 0, endTime)
            .SetDelay(interval)
            .SetEase(Ease.Linear)
            .OnUpdate(()=>light2D.intensity = value)
            .OnComplete(()=>{
                gameObject.SetActive(false);
            });
        });
    }
}
