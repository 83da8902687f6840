/*
 * Extends Unity's Slider with hover and selection feedback whose settings are copied from a
 * required SliderExtensionProperty in Awake. Pointer enter and exit scale the slider with a
 * DOTween tween, swap the image material and play a hover sound, and every value change plays a
 * click sound. When selection comes from a device other than mouse or touchscreen, OnSelect shows
 * a lazily created frame and reuses the pointer-enter effects, and OnDeselect undoes both. Other
 * objects can attach callbacks for enter, exit, select, deselect and state transitions.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

[RequireComponent(typeof(SliderExtensionProperty))]
public class SliderExtension : Slider
{
    /// <summary>
    /// Caller hooks that the Add and Remove methods combine or detach with delegate arithmetic and
    /// that Clear resets to null.
    /// </summary>
    private SliderExtensionProperty property;
    UnityAction pointEnterCallback;
    UnityAction pointExitCallback;
    UnityAction pointSelectCallback;
    UnityAction pointDeselectCallback;

    /// <summary>
    /// Receives each new SelectionState as an int after the base transition runs.
    /// </summary>
    protected UnityAction<int> onTransition;

    private string hoverSound, clickSound;
    private TextMeshProUGUI text;
    private Color baseTextColor, textHoverColor;
    private Material hoverMaterial;
    private GameObject selectFrame;
    private Material initMaterial;
    /// <summary>
    /// True while hover effects are applied, so pointer hover and navigation selection never apply
    /// or undo them twice.
    /// </summary>
    bool enter = false;
    private Vector3 initScale;
    private RectTransform rect;
    private float hoverScale = 1f;
    private float sacleTime = .25f;
    protected override void Awake()
    {
        base.Awake();
        property = GetComponent<SliderExtensionProperty>();
        hoverSound = property.hoverSound;
        clickSound = property.clickSound;
        text = property.text;
        textHoverColor = property.textHoverColor;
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
        // The starting material and scale are captured here so OnPointerExit can restore them.
        initMaterial = image.material;
        initScale = transform.localScale;
        rect = GetComponent<RectTransform>();
        // Any change that raises onValueChanged plays the click sound, including drags that change
        // the value continuously.
        onValueChanged.AddListener(OnValueChange);
    }
    protected void SetSelectFrame(bool active)
    {
        //子物体创建
        if (selectFrame == null && property != null)
        {
            Transform parent = image.transform;
            // The frame goes under the handle image unless that image is narrower than the slider,
            // in which case it wraps the whole slider.
            if (image.GetComponent<RectTransform>().rect.size.x < rect.rect.size.x)
            {
                parent = transform;
            }
            // Created only once, on the first call, and kept for later toggles.
            selectFrame = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.selectFrame, parent);
            selectFrame.transform.localPosition = Vector3.zero;
            selectFrame.transform.SetAsLastSibling();
            // Zero offsets stretch the frame to its parent's anchors, and being the last sibling
            // draws it on top.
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
    /// 用于其他物件添加进当前自身中，实现便捷化操作。
    /// </summary>
    /// <param name="callback">事件</param>
    public void AddPointEnter(UnityAction callback) => pointEnterCallback += callback;
    public void RemovePointEnter(UnityAction callback) => pointEnterCallback -= callback;
    /// <summary>
    /// 用于其他物件添加进当前自身中，实现便捷化操作。
    /// </summary>
    /// <param name="callback">事件</param>
    public void AddPointExit(UnityAction callback) => pointExitCallback += callback;
    public void RemovePointExit(UnityAction callback) => pointExitCallback -= callback;
    /// <summary>
    /// 用于其他物件添加进当前自身中，实现便捷化操作。
    /// </summary>
    /// <param name="callback">事件</param>
    public void AddOnSelect(UnityAction callback) => pointSelectCallback += callback;
    public void RemoveOnSelect(UnityAction callback) => pointSelectCallback -= callback;
    /// <summary>
    /// 用于其他物件添加进当前自身中，实现便捷化操作。
    /// </summary>
    /// <param name="callback">事件</param>
    public void AddDeselect(UnityAction callback) => pointDeselectCallback += callback;
    public void RemoveDeselect(UnityAction callback) => pointDeselectCallback -= callback;
    /// <summary>
    /// 用于其他物件添加进当前自身中，实现便捷化操作。
    /// </summary>
    /// <param name="callback">事件</param>
    public void AddTransition(UnityAction<int> callback) => onTransition += callback;
    public void RemoveTransition(UnityAction<int> callback) => onTransition -= callback;
    /// <summary>
    /// 用于清空TD基于Selectable创建的所有事件。
    /// </summary>
    public void Clear()
    {
        // The onValueChanged listener added in Awake stays, so the click sound is unaffected.
        pointEnterCallback = null;
        pointExitCallback = null;
        pointSelectCallback = null;
        pointDeselectCallback = null;
        onTransition = null;
    }
    void OnValueChange(float value)
    {
        if (!string.IsNullOrEmpty(clickSound))
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + clickSound, false);
        }
    }
    #region 回调方法
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if (enter) return;
        enter = true;
        pointEnterCallback?.Invoke();
        // With initScale (1,1,1) and hoverScale 1.1 this tweens to (1.1,1.1,1.1) over sacleTime
        // seconds; a hoverScale of 1 tweens nowhere.
        if (transform.localScale != initScale * hoverScale)
        {
            transform.DOScale(initScale * hoverScale, sacleTime);//放大
        }
        if (hoverMaterial != null)
        {
            image.material = hoverMaterial;
        }
        // Hover sound plays only while the slider is interactable; the scale and material still
        // change.
        if (!string.IsNullOrEmpty(hoverSound) && interactable)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + hoverSound, false);
        }
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (enter == false) return;
        enter = false;
        pointExitCallback?.Invoke();
        if (transform.localScale != initScale)
        {
            transform.DOScale(initScale, sacleTime);//恢复
        }
        if (hoverMaterial != null)
        {
            image.material = initMaterial;
        }
    }
    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        // Mouse and touch rely on the pointer handlers, so selection feedback is kept to keyboard
        // or gamepad style navigation.
        if (Singleton<UIControllerManager>.Instance().lastDevice is Mouse ||
            Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
        {
            return;
        }
        pointSelectCallback?.Invoke();
        Singleton<UIControllerManager>.Instance().SelectedList(gameObject);
        SetSelectFrame(true);
        // Reuses the hover effects for navigation; the enter flag keeps this from repeating them
        // if the pointer already hovers.
        OnPointerEnter(null);
    }
    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        pointDeselectCallback?.Invoke();
        SetSelectFrame(false);
        // Does nothing beyond the base call if hover effects were never applied.
        OnPointerExit(null);
    }
    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition(state, instant);
        if (onTransition != null) onTransition((int)state);
        // Highlighted (1) and Selected (3) use the hover text color; Normal, Pressed and Disabled
        // use the base color.
        if (text != null)
        {
            TextTransition((int)state);
        }
        if (selectFrame != null && selectFrame.activeSelf == true)
        {
            // Becoming disabled while the frame is visible forces a full deselect, so deselect
            // callbacks run and hover effects are undone.
            if (state == SelectionState.Disabled)
            {
                SetSelectFrame(false);
                OnDeselect(null);
            }
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Stops any running scale tween so it does not act on the destroyed transform.
        transform.DOKill();
    }
    public void SetDes(string text)
    {
        // Requires a HoverTipsProperty on the same object.
        GetComponent<HoverTipsProperty>().SetDes(text, false);
    }
    private void TextTransition(int state)
    {
        switch (state)
        {
            case 0:
                text.color = baseTextColor;
                break;
            case 1:
                text.color = textHoverColor;
                break;
            case 2:
                text.color = baseTextColor;
                break;
            case 3:
                text.color = textHoverColor;
                break;
            case 4:
                text.color = baseTextColor;
                break;
            default:
                break;
        }
    }
    #endregion
}
