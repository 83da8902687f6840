/*
 * Setting `trigger` tweens the image material's "_Process" float from startNum to endNum over
 * `duration` with the chosen ease. While a tween is running, `trigger` stays true, so the request
 * waits and starts once the tween finishes. Enabling the object clears the trigger and resets the
 * property to startNum.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimationTriggerMaterial : MonoBehaviour
{
    public bool trigger;

    public Ease ease = Ease.Linear;

    public float startNum;
    public float endNum;

    public float duration;

    public Image image;

    float temp;
    Tween tween;
    private void OnEnable()
    {
        trigger = false;
        image.material.SetFloat("_Process", startNum);
    }

    void Update()
    {
        if (trigger)
        {
            if (tween != null)
            {
                return;
            }
            trigger = false;
            temp = startNum;
            tween = DOTween.To(new DG.Tweening.Core.DOGetter<float>(() =>
            {
                return temp;
            }), (float end) =>
            {
                temp = end;
            }, endNum, duration).SetEase(ease).OnUpdate(() =>
            {
                image.material.SetFloat("_Process", temp);
            }).OnComplete(() =>
            {
                tween = null;
            });
        }
    }
}
