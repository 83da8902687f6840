/*
 * Show/hide base that runs itself: enabling the object calls Show and disabling it calls Hide, and
 * Awake has already ensured a CanvasGroup by then. When belong is set, alpha is left alone and
 * HideEnd does nothing; otherwise alpha is forced to 1 on show and 0 at hide end. The end steps
 * fire the serialized UnityEvents so scene wiring can react.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
[Serializable]
public class BaseUIAnimAuto : MonoBehaviour
{
	protected CanvasGroup canvasGroup;
	protected Tween showTween;
	protected Tween hideTween;
	public BaseUIAnimAuto belong;
	public Ease ease = Ease.Linear;
	public float time = 0.2f;
	public float hidetimescale = 1f;
	public float showDelay, hideDelay;
	public UnityEvent showEndAction;
	public UnityEvent hideEndAction;
	public bool showAni = true;
	public bool hideAni = true;
	protected virtual void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		if (canvasGroup == null)
		{
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
	}
	protected virtual void OnEnable()
	{
		Show();
	}
	public virtual bool Show()
	{
		if (belong == null)
		{
			canvasGroup.alpha = 1;
		}
		if (!showAni)
		{
			return false;
		}
		ClearTween();
		return true;
	}
	protected virtual void ShowEnd()
	{
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
		if (belong == null)
		{
			canvasGroup.alpha = 1;
		}
		if (showEndAction != null)
		{
			showEndAction.Invoke();
		}
	}
	protected virtual void OnDisable()
	{
		Hide();
	}
	public virtual bool Hide()
	{
		if (!hideAni)
		{
			return false;
		}
		// The tweens are killed without completing, so a running tween stops where it is before
		// the group is made non-interactive.
		ClearTween();
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;
		return true;
	}
	/// <summary>
	/// Interactable and blocksRaycasts are restored after alpha reaches 0 so the next Show is
	/// clickable; the object itself stays active.
	/// </summary>
	protected virtual void HideEnd()
	{
		if (belong == null)
		{
			canvasGroup.alpha = 0;
			if (hideEndAction != null)
			{
				hideEndAction.Invoke();
			}
			canvasGroup.interactable = true;
			canvasGroup.blocksRaycasts = true;
		}
	}
	protected void ClearTween()
	{
		if (showTween != null)
		{
			showTween.Kill();
		}
		if (hideTween != null)
		{
			hideTween.Kill();
		}
	}
	private void OnDestroy()
	{
		ClearTween();
		transform.DOKill();
	}
}
