/*
 * Extends Unity's Selectable with hover feedback: entering scales the transform with a DOTween
 * tween, swaps the image material, plays a sound and fires registered callbacks, and exiting
 * reverses these. Awake caches the original scale and the required SelectableExtensionProperty,
 * and Start copies its settings into fields. Selection from a last device that is neither Mouse
 * nor Touchscreen is routed into the same hover path and also shows a select frame, which is
 * created lazily. State transitions recolor an optional text and pass the state as an int to
 * transition listeners.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

[RequireComponent(typeof(SelectableExtensionProperty))]
public class SelectableExtension : Selectable
{
    private SelectableExtensionProperty property;
    /// <summary>
    /// With the default of 1, initScale equals initScale * hoverScale, so OnPointerEnter starts no
    /// tween until Start copies a different value from the property.
    /// </summary>
    private float hoverScale = 1f;
    private float sacleTime = 0.25f;

    private UnityAction pointEnterCallback;
    private UnityAction pointExitCallback;
    private UnityAction pointSelectCallback;
    private UnityAction pointDeselectCallback;
    protected UnityAction onEnable;
    protected UnityAction onDisable;
    protected UnityAction<int> onTransition;
    private string hoverSound;
    private TMPro.TextMeshProUGUI text;
    
    private Color baseTextColor;
    private Color textHoverColor;
    private Color textPressedColor;
    private Color textDisableColor;
    private Material hoverMaterial;
    private GameObject selectFrame;
    private Material initMaterial;
    /// <summary>
    /// Guards the enter and exit handlers so each hover runs its effects and callbacks once;
    /// OnSelect and OnDeselect call the same handlers, so pointer hover and selection share this
    /// flag.
    /// </summary>
    private bool enter;
    private Tween scaleTween;
    private Vector3 initScale;
    private RectTransform rect;

    protected override void Awake()
    {
        base.Awake();
        // Cached before any tween runs; exit and OnDisable scale back to this value.
        initScale = transform.localScale;
        property = GetComponent<SelectableExtensionProperty>();
    }

    protected override void Start()
    {
        base.Start();
        // Settings are copied once here, so later edits to the property component are not picked
        // up.
        hoverSound = property.hoverSound;
        text = property.text;
        textHoverColor = property.textHoverColor;
        textPressedColor = property.textPressColor;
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

        // Kept so the hover material can be swapped back on exit and on disable.
        initMaterial = image.material;
        rect = GetComponent<RectTransform>();
    }
    


    /// <summary>
    /// The frame is loaded only the first time it is needed without one from the property. Its
    /// offsets are zeroed to fit its parent, and SetAsLastSibling draws it above its siblings.
    /// </summary>
    protected void SetSelectFrame(bool active)
    {
        if (selectFrame == null && property != null)
        {
            var trans = image.transform;
            // The frame goes on the image unless the image is narrower than this object. For
            // example, an 80-wide image inside a 120-wide rect parents the frame to this
            // transform, so it covers all 120.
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

    
    
    /// <summary>
    /// add speific event
    /// </summary>
    public void AddPointEnter(UnityAction callback)
    {
        pointEnterCallback += callback;
    }

    public void RemovePointEnter(UnityAction callback)
    {
        pointEnterCallback -= callback;
    }
    
    public void AddPointExit(UnityAction callback)
    {
        pointExitCallback += callback;
    }

    public void RemovePointExit(UnityAction callback)
    {
        pointExitCallback -= callback;
    }
    
    public void AddOnSelect(UnityAction callback)
    {
        pointSelectCallback += callback;
    }

    public void RemoveOnSelect(UnityAction callback)
    {
        pointSelectCallback -= callback;
    }
    
    public void AddDeselect(UnityAction callback)
    {
        pointDeselectCallback += callback;
    }

    public void RemoveDeselect(UnityAction callback)
    {
        pointDeselectCallback -= callback;
    }
    
    public void AddOnEnable(UnityAction callback)
    {
        onEnable += callback;
    }

    public void RemoveOnEnable(UnityAction callback)
    {
        onEnable -= callback;
    }
    
    public void AddOnDisable(UnityAction callback)
    {
        onDisable += callback;
    }

    public void RemoveDisable(UnityAction callback)
    {
        onDisable -= callback;
    }
    
    public void AddTransition(UnityAction<int> callback)
    {
        onTransition += callback;
    }

    public void RemoveTransition(UnityAction<int> callback)
    {
        onTransition -= callback;
    }
    
    /// <summary>
    /// onEnable and onDisable listeners are kept; only pointer, select and transition listeners are
    /// dropped.
    /// </summary>
    public void Clear()
    {
        pointEnterCallback = null;
        pointExitCallback = null;

        pointSelectCallback = null;
        pointDeselectCallback = null;
        
        onTransition = null;
    }

    /// <summary>
    /// Stops any running scale tween and snaps back, so a re-enabled element is not left enlarged,
    /// and resets enter so the next hover runs in full.
    /// </summary>
    protected override void OnDisable()
    {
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
    

    public override void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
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
        
        // A running tween is killed before a new one replaces it, so two tweens never drive the
        // scale at once. For example, initScale (1,1,1) with hoverScale 1.1 tweens to
        // (1.1,1.1,1.1) over sacleTime seconds.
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

        // The sound needs interactable, while scale and material change regardless.
        if (!String.IsNullOrEmpty(hoverSound) && interactable)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + hoverSound);
        }
    }

    public override void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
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
        
        // This compares against the current scale, so an exit during an unfinished or finished
        // grow still tweens back to initScale.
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
        
       // Runs on every exit that passes the enter guard, including exits reached through
       // OnDeselect.
       Singleton<UIControllerManager>.Instance().DeselectCurrent();
    }

    
    
    
    
    public override void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        base.OnSelect(eventData);

        // After base handling, mouse and touch selection stop here: no select callback, frame or
        // hover effects, since pointer events already drive those.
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

    public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        if (pointDeselectCallback != null)
        {
            pointDeselectCallback();
        }
        
        SetSelectFrame(false);
        // Unlike OnSelect this runs for every device; the enter guard makes the exit a no-op when
        // no hover was active.
        OnPointerExit(null);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Kills every tween targeting this transform, including the scale tween.
        transform.DOKill();
    }

    public void SetDes(string text, bool translated = false)
    {
        // Expects a HoverTipsProperty on the same GameObject.
        var tips = GetComponent<HoverTipsProperty>();
        tips.SetDes(text, translated);
    }
    
    /// <summary>
    /// The int is cast to Selectable.SelectionState (Normal 0, Highlighted 1, Pressed 2, Selected
    /// 3, Disabled 4) and applied instantly, so DoTransition(4) shows the disabled look.
    /// </summary>
    public void DoTransition(int state)
    {
        DoStateTransition((SelectionState)state,true);
    }


    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition(state, instant);

        if (onTransition != null)
        {
            onTransition((int)state);
        }
        
        if (text != null)
        {
            TextTransition((int) state);
        }


        // Becoming disabled while the frame shows hides it and runs the deselect path, firing
        // deselect callbacks and undoing hover effects.
        if (selectFrame != null && selectFrame.activeSelf && state == SelectionState.Disabled)
        {
            SetSelectFrame(false);
            OnDeselect(null);
        }
    }

    /// <summary>
    /// Highlighted and Selected share the hover color; any other value leaves the color unchanged.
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
                text.color = textPressedColor;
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
