/*
 * Extends TMP_Dropdown with hover and click sounds, a hover text colour and material, a select
 * frame for non-pointer navigation, and callbacks for enter, exit, select, deselect and state
 * changes. Awake copies the settings from the required DropDownTMPExtensionProperty. The enter
 * flag limits hover effects to one run per entry, which lets OnSelect and OnDeselect reuse the
 * pointer enter and exit paths. DoStateTransition recolours the text and, on Disabled, removes an
 * active select frame through OnDeselect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// 下拉列表 
/// 扩展：悬浮变色，回调，选中框，提示
/// </summary>
[RequireComponent(typeof(DropDownTMPExtensionProperty))]
public class DropDownTMPExtension : TMP_Dropdown
{
    private DropDownTMPExtensionProperty property;
    /// <summary>
    /// 悬浮音效
    /// </summary>
    protected string hoverSound;
    protected string clickSound;

    /// <summary>
    /// 鼠标指针进入回调
    /// </summary>
    private UnityAction pointEnterCallback;
    /// <summary>
    /// 鼠标指针离开回调
    /// </summary>
    private UnityAction pointExitCallback;
    /// <summary>
    /// 被选中回调
    /// </summary>
    private UnityAction pointSelectCallback;
    /// <summary>
    /// 离开普通状态回调
    /// </summary>
    private UnityAction pointDeselectCallback;

    /// <summary>
    /// 状态转换回调 0/1/2/3/4 -> Normal/Highlighted/Pressed/Selected/Disabled //int->SelectionState
    /// </summary>
    protected UnityAction<int> onTransition;

    /// <summary>
    /// text组件的文字颜色
    /// </summary>
    private TextMeshProUGUI text;
    private Color baseTextColor;
    private Color textHoverColor;
    private Material hoverMaterial;

    /// <summary>
    /// 选中框
    /// </summary>
    private GameObject selectFrame;
    /// <summary>
    /// The image material captured in Awake; exit restores it when a hover material has replaced
    /// it.
    /// </summary>
    private Material initMaterial;
    /// <summary>
    /// True from an accepted enter until the matching exit. Enter and exit return early when the
    /// flag already has their value.
    /// </summary>
    private bool enter;
    private RectTransform rect;

    protected override void Awake()
    {
        base.Awake();
        property = GetComponent<DropDownTMPExtensionProperty>();
        hoverSound = property.hoverSound;
        clickSound = property.clickSound;
        text = property.text;
        textHoverColor = property.textHoverColor;
        hoverMaterial = property.hoverMaterial;
        // A frame assigned in the inspector is used as it is; otherwise SetSelectFrame creates one
        // the first time it is needed.
        if (property.selectFrame != null)
        {
            selectFrame = property.selectFrame;        
        }    
        if (text != null)
        {
            baseTextColor = text.color;
        }
        initMaterial = image.material;
        rect = GetComponent<RectTransform>();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (!string.IsNullOrEmpty(clickSound))
        {
            // The click sound plays after the base handler, and only when a sound path is set.
            AudioManager.Instance().PlaySound(FilePath.sound + clickSound, false, null, true);
        }
    }

    protected void SetSelectFrame(bool active)
    {
        // Creates the frame lazily, and only after Awake has found the property component. The
        // frame goes under the image unless the image is narrower than the dropdown, in which case
        // the dropdown holds it. Zero offsets fit it to its anchors, and making it the last
        // sibling draws it on top.
        if (selectFrame == null && property != null)
        {
            var parent = image.transform;
            if (image.GetComponent<RectTransform>().rect.size.x < rect.rect.size.x)
            {
                parent = transform;
            }
            selectFrame = ResourcesManager.Instance().Load<GameObject>(FilePath.selectFrame, parent);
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

    public void AddTransition(UnityAction<int> callback)
    {
        onTransition += callback;
    }

    public void RemoveTransition(UnityAction<int> callback)
    {
        onTransition -= callback;
    }

    public void Clear()
    {
        // Drops every subscriber at once, onTransition included.
        pointEnterCallback = null;
        pointExitCallback = null;
        pointSelectCallback = null;
        pointDeselectCallback = null;
        onTransition = null;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        //在没有重新进入组件时enter状态只会修改一次。
        //应该在离开时不进行enter状态的修改，期望改变状态时都会进入DoStateTransition函数，离开时修改为底层状态，重新进入时即为enter。
        base.OnPointerEnter(eventData);

        // Stops a second enter, such as the one OnSelect triggers while the pointer is already
        // inside, so the callback and sound fire once per entry.
        if (enter)
        { 
            return; 
        }
        enter = true;

        if (pointEnterCallback != null)
        {
            pointEnterCallback();
        }

        if (hoverMaterial != null)
        {
            image.material = hoverMaterial;
        }
        // The hover sound is skipped while the dropdown is not interactable, but the callback and
        // material still apply.
        if (!string.IsNullOrEmpty(hoverSound) && interactable)
        {
             AudioManager.Instance().PlaySound(FilePath.sound + hoverSound, false, null, true);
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

        if (hoverMaterial != null)
        {
            image.material = initMaterial;
        }
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        //未操作时,鼠标选中(在切换屏幕后同样保留)后,鼠标指针还在组件范围内，此时开始使用手柄进行操作选中会调用onselect函数(要先开始鼠标操作后才有此情况)
        if (UIControllerManager.Instance().lastDevice is Mouse || UIControllerManager.Instance().lastDevice is Touchscreen)
        {
            return;
        }
        if (pointSelectCallback != null)
        {
            pointSelectCallback();
        }

        UIControllerManager.Instance().SelectedList(gameObject);

        SetSelectFrame(true);
        // Runs the hover path with no event data, so navigation gets the same material, sound and
        // enter callback as the pointer.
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
        // Unlike OnSelect, deselect runs for every device and clears the frame and the hover
        // state.
        OnPointerExit(null);
    }

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition(state, instant);

        if (onTransition != null)
        {
            onTransition((int)state);
        }

        if(text != null)
        {
            TextTransition((int)state);
        }

        // If the dropdown becomes Disabled while its frame is showing, the frame is hidden and the
        // deselect path runs, undoing the hover state and firing the deselect callback.
        if (selectFrame != null && selectFrame.activeSelf)//当被选中的对象失去激活时应该执行
        {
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
        // Kills any DOTween tweens that target this transform.
        transform.DOKill();     
    }
    #region 添加提示相关
    public void SetDes(string text)
    {
        // Expects a HoverTipsProperty on the same object.
        GetComponent<HoverTipsProperty>().SetDes(text);
    }
    #endregion

    #region 状态文本转换
    private void TextTransition(int state)
    {
        // Highlighted (1) and Selected (3) use the hover colour; Normal, Pressed and Disabled use
        // the base colour.
        switch (state)//当多种状态非空时: 选中->选中hover->选中pressed 才有选中hover状态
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
            default: break;
        }
    }
    #endregion
}
