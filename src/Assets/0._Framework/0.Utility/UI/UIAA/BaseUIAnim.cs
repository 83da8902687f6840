/*
 * Base for a show/hide animation on a CanvasGroup. Show and Hide reset state and return whether a
 * derived class should run its tween. ShowEnd and HideEnd are the completion steps that restore
 * interactivity, and HideEnd finally deactivates the object.
 */
using DG.Tweening;
using UnityEngine;

public class BaseUIAnim : MonoBehaviour
{
	protected CanvasGroup canvasGroup;
	protected Tween showTween;
	protected Tween hideTween;

	public float time = 0.2f;
	public Ease ease = Ease.Linear;
	public float showDelay = 0f;
	public float hideDelay = 0.0f;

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

	public virtual bool Show()
	{
		ClearTween();
		gameObject.SetActive(true);
		if (!showAni)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// With hideAni off this returns false and leaves the object active and interactable; only
	/// HideEnd deactivates it.
	/// </summary>
	public virtual bool Hide()
	{
		if (!hideAni)
		{
			return false;
		}
		ClearTween();
		canvasGroup.interactable = false;
		return true;
	}
	protected virtual void ShowEnd()
	{
		if (canvasGroup != null)
		{
			canvasGroup.interactable = true;
		}
	}
	protected virtual void HideEnd()
	{
		if (canvasGroup != null)
		{
			// Alpha and interactable are reset before deactivation so the next Show starts from a
			// visible, clickable state.
			canvasGroup.alpha = 1;
			canvasGroup.interactable = true;
		}
		gameObject.SetActive(false);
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
