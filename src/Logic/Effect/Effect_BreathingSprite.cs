/*
 * Tints a sprite through a gradient: Awake starts an endlessly looping DOTween that moves a value
 * from 0 to 1 over time seconds and colors the sprite by the gradient at that value on each
 * update. OnDestroy kills it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Utils;

public class Effect_BreathingSprite : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public float time = 2f;
    public Ease ease = Ease.Linear;
    public LoopType loop = LoopType.Yoyo;
    public Gradient gradient;

    Tween tween;

    private void Awake()
    {
        // Falls back to the renderer on this object.
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        float startX = 0;
        tween = DOTween.To(() => startX, end => startX = end, 1f, time)
            .SetEase(ease)
            .OnUpdate(new TweenCallback(() =>
            {
                var color = gradient.Evaluate(startX);
                spriteRenderer.color = color;
            }
        ))
            .SetLoops(-1, loop);
    }

    private void OnDestroy()
    {
        tween.Kill();
    }
}
