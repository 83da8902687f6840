/*
 * Sets Time.timeScale to initScale × Define.timeScale, and a DOTween tween lasting lastTime
 * restores Define.timeScale when it completes. Each call kills the previous tween.
 */
using UnityEngine;
using DG.Tweening;
public class TimeManager : Singleton<TimeManager>
{
    private Tween tween;
    public void SetTimeScale(float initScale,float lastTime,Ease ease)
    {
        if(tween != null)
        {
            tween.Kill();
        }

        Time.timeScale = initScale * Define.timeScale;
        float percent = 0;
        tween = DOTween.To(() => percent, end => percent = end, 1, lastTime)
            .SetEase(ease)
            .OnComplete(() => Time.timeScale = 1f * Define.timeScale);
    }
}
