/*
 * Extends Unity's Button with hover and selection effects whose settings Start copies from the
 * required ButtonExtensionProperty, while Awake records the rest scale and hooks the click relay
 * onto onClick. Pointer enter and exit are paired through the enter flag: enter tweens the scale
 * up, swaps in the hover material, plays a sound and fires its callback, and exit undoes each of
 * these. Selection by a device other than mouse or touch shows a select frame and replays the
 * enter path, and deselection replays the exit path. Every state transition also recolours the
 * text and forwards the state to the extra images.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Start reads property without a null check, so the attribute keeps that component present on the
/// same object.
/// </summary>
[RequireComponent(typeof(ButtonExtensionProperty))]
public class ButtonExtension : Button
{
    private ButtonExtensionProperty property;
    /// <summary>
    /// Defaults used until Start overwrites them; a hoverScale of 1 leaves the scale unchanged on
    /// hover.
    /// </summary>
    private float hoverScale = 1f;
    private float sacleTime = 0.25f;

    private UnityAction clickCallback;
    private UnityAction pointEnterCallback;
    private UnityAction pointExitCallback;
    private UnityAction pointSelectCallback;
    private UnityAction pointDeselectCallback;
    private string hoverSound;
    private string clickSound;
    private TMPro.TextMeshProUGUI text;

    /// <summary>
    /// Read from the text in Start and restored whenever the state returns to Normal.
    /// </summary>
    private Color baseTextColor;
    private Color textHoverColor;
    private Color textButtonDownColor;
    private Color textDisableColor;
    private Material hoverMaterial;
    private GameObject selectFrame;
    /// <summary>
    /// Restored on exit and on disable, but only when a hoverMaterial was configured.
    /// </summary>
    private Material initMaterial;
    private ButtonExtraImageProperty[] extraImages = new ButtonExtraImageProperty[0];
    /// <summary>
    /// Set by the first enter and cleared by exit or disable, so repeated enters or exits from
    /// pointer events and from OnSelect/OnDeselect apply their effects once.
    /// </summary>
    private bool enter;
    private Tween scaleTween;
    private Vector3 initScale;
    private RectTransform rect;

    protected override void Awake()
    {
        base.Awake();
        // Taken in Awake, before any hover tween can run, so it is the rest scale that exit and
        // OnDisable return to.
        initScale = transform.localScale;
        rect = GetComponent<RectTransform>();
        property = GetComponent<ButtonExtensionProperty>();
        // The true argument also gathers extra images on inactive children.
        extraImages = GetComponentsInChildren<ButtonExtraImageProperty>(true);
        //点击回调和按钮点击事件，BasePanel的OnClick同样挂在onClick上
        onClick.AddListener(Click);
    }

    protected override void Start()
    {
        base.Start();
        hoverSound = property.hoverSound;
        clickSound = property.clickSound;
        text = property.text;
        textHoverColor = property.textHoverColor;
        textButtonDownColor = property.textButtonDownColor;
        textDisableColor = property.textDisableColor;
        hoverMaterial = property.hoverMaterial;
        if (property.selectFrame != null)
        {
            selectFrame = property.selectFrame;
        }
        hoverScale = property.hoverScale;
        sacleTime = property.sacleTime;

        if (text != null)
        {
            baseTextColor = text.color;
        }

        initMaterial = image.material;
    }

    protected void SetSelectFrame(bool active)
    {
        // With property still null (before Awake) and no frame yet, neither branch runs and the
        // call does nothing.
        if (selectFrame == null && property != null)
        {
            var trans = image.transform;
            // The frame goes on the image unless the image is narrower than the button; e.g. an
            // image 80 wide on a button 120 wide puts the frame on the button itself.
            if (image.GetComponent<RectTransform>().rect.size.x < rect.rect.size.x)
            {
                trans = transform;
            }
            selectFrame = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.selectFrame, trans);
            selectFrame.transform.localPosition = Vector3.zero;
            selectFrame.transform.SetAsLastSibling();
            selectFrame.GetComponent<RectTransform>().offsetMin = Vector3.zero;
            selectFrame.GetComponent<RectTransform>().offsetMax = Vector3.zero;
            selectFrame.SetActive(active);
        }
        else if (selectFrame != null)
        {
            selectFrame.SetActive(active);
        }
    }

    public void AddOnClick(UnityAction callback)
    {
        clickCallback += callback;
    }

    public void RemoveOnClick(UnityAction callback)
    {
        clickCallback -= callback;
    }

    public void ClearOnClick()
    {
        clickCallback = null;
    }

    public void AddPointEnter(UnityAction callback)
    {
        pointEnterCallback += callback;
    }

    public void ClearPointEnter()
    {
        pointEnterCallback = null;
    }

    public void AddPointExit(UnityAction callback)
    {
        pointExitCallback += callback;
    }

    public void ClearPointExit()
    {
        pointExitCallback = null;
    }

    public void AddOnSelect(UnityAction callback)
    {
        pointSelectCallback += callback;
    }

    public void AddOnDeselect(UnityAction callback)
    {
        pointDeselectCallback += callback;
    }

    private void Click()
    {
        if (clickCallback != null)
        {
            clickCallback();
        }
        // Raised after the local callbacks on every onClick, with this button as the argument.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.buttonClick, this);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // The click sound is gated on interactable separately from base.OnPointerClick.
        if (!String.IsNullOrEmpty(clickSound) && interactable)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + clickSound);
        }
    }

    protected override void OnDisable()
    {
        // Kills the tween and snaps back to the rest scale, and clears enter, so a button disabled
        // while hovered comes back at rest and its next enter is not swallowed.
        base.OnDisable();
        if (scaleTween != null)
        {
            scaleTween.Kill();
            scaleTween = null;
        }
        transform.localScale = initScale;
        if (hoverMaterial != null)
        {
            image.material = initMaterial;
        }
        enter = false;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if (enter)
        {
            return;
        }
        enter = true;

        if (pointEnterCallback != null)
        {
            pointEnterCallback();
        }

        // A tween is started if one is already running, to retarget it, or if hoverScale actually
        // changes the scale; e.g. initScale (1,1,1) with hoverScale 1.1 tweens to (1.1,1.1,1.1)
        // over sacleTime.
        if (scaleTween != null || initScale != initScale * hoverScale)
        {
            if (scaleTween != null)
            {
                scaleTween.Kill();
            }
            scaleTween = transform.DOScale(initScale * hoverScale, sacleTime);
        }

        if (hoverMaterial != null)
        {
            image.material = hoverMaterial;
        }

        if (!String.IsNullOrEmpty(hoverSound) && interactable)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + hoverSound);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (!enter)
        {
            return;
        }
        enter = false;

        if (pointExitCallback != null)
        {
            pointExitCallback();
        }

        // Compared with the current scale rather than the hover target, so a scale left off rest
        // by an earlier tween is still brought back.
        if (scaleTween != null || initScale != transform.localScale)
        {
            if (scaleTween != null)
            {
                scaleTween.Kill();
            }
            scaleTween = transform.DOScale(initScale, sacleTime);
        }

        if (hoverMaterial != null)
        {
            image.material = initMaterial;
        }

        // Runs on every exit that passes the enter guard, including the one OnDeselect triggers.
        Singleton<UIControllerManager>.Instance().DeselectCurrent();
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);

        // Mouse and touch selection stop here, because pointer hover already went through
        // OnPointerEnter; only other devices get the frame and the replayed enter.
        if (Singleton<UIControllerManager>.Instance().lastDevice is Mouse ||
            Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
        {
            return;
        }

        if (pointSelectCallback != null)
        {
            pointSelectCallback();
        }
        Singleton<UIControllerManager>.Instance().SelectedList(gameObject);
        SetSelectFrame(true);
        OnPointerEnter(null);
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        if (pointDeselectCallback != null)
        {
            pointDeselectCallback();
        }

        SetSelectFrame(false);
        // Undoes the hover effects; because of the enter guard this does nothing if no enter was
        // applied.
        OnPointerExit(null);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Kills every tween targeting this transform, including the scale tween that DOScale
        // created.
        transform.DOKill();
    }

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition(state, instant);

        foreach (var extraImage in extraImages)
        {
            extraImage.Transition((int)state);
        }

        if (text != null)
        {
            TextTransition((int)state);
        }

        // A button disabled while its frame shows hides the frame and runs the deselect path to
        // undo the hover effects.
        if (selectFrame != null && selectFrame.activeSelf && state == SelectionState.Disabled)
        {
            SetSelectFrame(false);
            OnDeselect(null);
        }
    }

    /// <summary>
    /// Selected reuses the hover colour; a state outside the five cases leaves the colour as it is.
    /// </summary>
    void TextTransition(int state)
    {
        switch (state)
        {
            case (int)SelectionState.Normal:
                text.color = baseTextColor;
                break;

            case (int)SelectionState.Highlighted:
                text.color = textHoverColor;
                break;

            case (int)SelectionState.Pressed:
                text.color = textButtonDownColor;
                break;

            case (int)SelectionState.Selected:
                text.color = textHoverColor;
                break;

            case (int)SelectionState.Disabled:
                text.color = textDisableColor;
                break;
        }
    }
}
