/*
 * Cycles the color of a set of 2D lights through a gradient. Awake builds an endlessly looping
 * DOTween that moves a value from 0 to 1 over time seconds and, on each update, applies the
 * gradient color at that value to every non-null light. OnDestroy kills the tween.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Utils;

public class Effect_BreathingLights : MonoBehaviour
{
    public List<Light2D> lights = new List<Light2D>();
    public List<Light2D> nobreathLight = new List<Light2D>();
    public float time = 2f;
    public bool random = true;
    public Gradient gradient;
    Tween tween;
    public Ease ease = Ease.Linear;
    public LoopType loop= LoopType.Yoyo;

    private void Awake()
    {
        // An empty list falls back to every Light2D found on this object and its children.
        if(lights.Count == 0)
        {
            lights = GetComponentsInChildren<Light2D>().ToList();
        }

        if (random)
        {
            // Offsets the period by a value drawn between minus and plus a tenth of time: for time
            // 2 the bounds are -0.2 and 0.2.
            time = UtilsClass.SystemRandom(-time * 0.1f, time * 0.1f) + time;
        }

        float startX = 0;
        tween = DOTween.To(() => startX, end => startX = end, 1f, time)
            .SetEase(ease)
            .OnUpdate(new TweenCallback(() =>
            {
                var color = gradient.Evaluate(startX);
                foreach (Light2D light in lights)
                {
                    if (light != null)
                        light.color = color;
                }
            }
        ))
            .SetLoops(-1, loop);
    }

    private void OnDestroy()
    {
        if(tween != null)
            tween.Kill();
    }
}
