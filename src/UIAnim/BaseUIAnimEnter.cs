/*
 * Plays an enter animation when the object is enabled and an exit animation when it is disabled.
 * Subclasses override Enter and Exit and call EnterEnd or ExitEnd when they finish, which fire the
 * matching UnityEvent. Awake makes sure a SelectableExtension component is on the same object. Any
 * running tweens are killed before each enter, before each exit and on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

[System.Serializable]
public class BaseUIAnimEnter : MonoBehaviour
{
    public Ease ease = Ease.Linear;
    public float time = 0.2f;
    public float exittimescale = 1f;

    protected SelectableExtension selectableExtension;

    protected Tween enterTween;
    protected Tween exitTween;

    public UnityEvent enterEndAction;
    public UnityEvent exitEndAction;

    protected virtual void Awake()
    {
        selectableExtension = GetComponent<SelectableExtension>();
        // If the object has no SelectableExtension, one is added, so later code can rely on the
        // field being set.
        if (selectableExtension == null)
        {
            selectableExtension = gameObject.AddComponent<SelectableExtension>();
        }
    }

    protected virtual void OnEnable()
    {
        Enter();
    }

    public virtual bool Enter()
    {
        // Killing both tweens first stops a half-finished exit from competing with the new enter.
        // The same applies to Exit.
        ClearTween();

        return true;
    }

    protected virtual void EnterEnd()
    {
        if (enterEndAction != null)
        {
            enterEndAction.Invoke();
        }
    }

    protected virtual void OnDisable()
    {
        Exit();
    }

    public virtual bool Exit()
    {
        ClearTween();

        return true;
    }

    protected virtual void ExitEnd()
    {
        if (exitEndAction != null)
        {
            exitEndAction.Invoke();
        }
    }

    protected void ClearTween()
    {
        if (enterTween != null)
        {
            enterTween.Kill();
        }

        if (exitTween != null)
        {
            exitTween.Kill();
        }
    }

    private void OnDestroy()
    {
        ClearTween();
    }
}
