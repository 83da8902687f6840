/*
 * Animates the material's _Process value from 0 to 1 while the object is enabled, restarting on
 * completion when looping. Disabling stops the tween and zeroes the value, and destroying the
 * object restores the value read in Awake.
 */
using DG.Tweening;
using UnityEngine;

public class MaterialProcessController : MonoBehaviour
{
    public Ease ease = Ease.Linear;
    public Material material;
    public float duration;
    public float invoke;
    public bool loopNotOnce = true;
    Tween tween;
    /// <summary>
    /// The material's value before any tween ran; OnDestroy writes it back.
    /// </summary>
    float initProcess;

    private void Awake()
    {
        initProcess = material.GetFloat("_Process");
    }
    private void OnDestroy()
    {
        material.SetFloat("_Process", initProcess);
    }

    private void OnEnable()
    {
        StartTween();
    }

    void StartTween()
    {
        material.SetFloat("_Process", 0f);
        if (loopNotOnce)
        {
            // Each loop calls StartTween again, so the value resets to 0 and the invoke delay is
            // waited every cycle.
            tween = material.DOFloat(1, "_Process", duration).SetEase(ease).SetDelay(invoke).OnComplete(StartTween);
        }
        else
        {
            tween = material.DOFloat(1, "_Process", duration).SetEase(ease).SetDelay(invoke);
        }
    }

    private void OnDisable()
    {
        // The tween is killed without completing, so looping stops before the value is zeroed.
        if (tween != null) tween.Kill(false);
        material.SetFloat("_Process", 0);
    }
}
