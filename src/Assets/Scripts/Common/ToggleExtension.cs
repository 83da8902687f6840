/*
 * A Unity toggle with hover, selection and state feedback, configured from a required sibling
 * ToggleExtensionProperty whose values Awake copies into private fields. When the pointer enters,
 * it runs the registered callbacks, tweens the scale up with DOTween, swaps the image material and
 * plays a sound; leaving reverses these. A select that does not come from a mouse or touchscreen
 * shows a select frame and replays the enter path, and deselecting undoes it. Each state
 * transition recolours the label and uses isOn to choose between the normal and selected text
 * objects.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Awake reads the property component without a null check, so this attribute keeps it present.
/// </summary>
[RequireComponent(typeof(ToggleExtensionProperty))]
public class ToggleExtension : Toggle
{
    private ToggleExtensionProperty property;
    private UnityAction pointEnterCallback;
    private UnityAction pointExitCallback;
    private UnityAction pointSelectCallback;
    private UnityAction pointDeselectCallback;
    /// <summary>
    /// Receives the Selectable.SelectionState passed to DoStateTransition, cast to int.
    /// </summary>
    protected UnityAction<int> onTransition;

    public TextMeshProUGUI selectedText;
    private string hoverSound;
    private string clickSound;
    private TextMeshProUGUI text;
    private Color baseTextColor;
    private Color textHoverColor;
    private Color textClickColor;

    private Material hoverMaterial;
    private GameObject selectFrame;
    private Material initMaterial;
    private float hoverScale = 1;
    private float sacleTime = 0.25f;
    /// <summary>
    /// True between an effective enter and exit, so repeated enters or exits run their effects only
    /// once.
    /// </summary>
    private bool enter;
    private Vector3 initScale;
    private RectTransform rect;

    protected override void Awake()
    {
        base.Awake();
        property = GetComponent<ToggleExtensionProperty>();
        hoverSound = property.hoverSound;
        clickSound = property.clickSound;
        text = property.text;
        selectedText = property.selectedText;
        textHoverColor = property.textHoverColor;
        textClickColor = property.textClickColor;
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
        // Baseline material and scale captured once, so exit restores them and enter can tell
        // whether the toggle is at rest.
        initMaterial = image.material;
        initScale = transform.localScale;
        rect = GetComponent<RectTransform>();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (!string.IsNullOrEmpty(clickSound))
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + clickSound);
        }
    }

    protected void SetSelectFrame(bool active)
    {
        // The frame is loaded lazily only when none was assigned in the property component. It is
        // parented to the toggle instead of the image when the image is narrower than the toggle,
        // so it can span the whole control.
        if (selectFrame == null && property != null)
        {
            Transform father = image.transform;
            if (image.GetComponent<RectTransform>().rect.size.x < rect.rect.size.x)
            {
                father = transform;
            }
            selectFrame = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.selectFrame, father);
            selectFrame.transform.localPosition = Vector3.zero;
            selectFrame.transform.SetAsLastSibling();
            // Zero offsets put the frame's edges on its anchors.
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
        pointEnterCallback = null;
        pointExitCallback = null;
        pointSelectCallback = null;
        pointDeselectCallback = null;
        onTransition = null;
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
        // A new tween starts only from rest. For example, with hoverScale 1.1 and initScale
        // (1,1,1), the scale tweens to (1.1,1.1,1.1) over sacleTime, but not while a previous
        // tween has left the scale elsewhere.
        if (initScale == transform.localScale)
        {
            transform.DOScale(initScale * hoverScale, sacleTime);
        }
        if (hoverMaterial != null)
        {
            image.material = hoverMaterial;
        }
        // The hover sound is skipped while the toggle is not interactable.
        if (!string.IsNullOrEmpty(hoverSound) && interactable)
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
        if (transform.localScale != initScale)
        {
            transform.DOScale(initScale, sacleTime);
        }
        if (hoverMaterial != null)
        {
            image.material = initMaterial;
        }
        // Exit also drops the manager's current selection. Because enter is already false, a
        // nested OnPointerExit reached through OnDeselect returns at once.
        Singleton<UIControllerManager>.Instance().DeselectCurrent();
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        // Mouse and touch already get hover effects from the pointer handlers, so only navigation
        // devices get the frame and the simulated enter.
        if (Singleton<UIControllerManager>.Instance().lastDevice is Mouse || Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
        {
            return;
        }
        if (pointSelectCallback != null)
        {
            pointSelectCallback();
        }
        Singleton<UIControllerManager>.Instance().SelectedList(gameObject);
        SetSelectFrame(true);
        // Reuses the pointer-enter effects for navigation selection. The enter flag stops them
        // from doubling if the pointer is also over the toggle.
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
        OnPointerExit(null);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        transform.DOKill();
    }

    public void SetDes(string text)
    {
        // This needs a HoverTipsProperty on the same GameObject.
        GetComponent<HoverTipsProperty>().SetDes(text);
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
            TextTransition((int)state);
        }
        // isOn decides which label is visible, and selectedText copies text's string whenever the
        // toggle is on.
        if (!isOn)
        {
            if (selectedText != null)
            {
                selectedText.gameObject.SetActive(false);
                text.gameObject.SetActive(true);
            }
        }
        else
        {
            if (selectedText != null)
            {
                selectedText.gameObject.SetActive(true);
                text.gameObject.SetActive(false);
                selectedText.text = text.text;
            }
        }
        // If the toggle becomes disabled while the frame shows, the frame is hidden and the
        // deselect path reverts the hover effects.
        if (selectFrame != null && selectFrame.activeSelf && state == SelectionState.Disabled)
        {
            SetSelectFrame(false);
            OnDeselect(null);
        }
    }

    private void TextTransition(int state)
    {
        // These cases follow the SelectionState order: Normal 0, Highlighted 1, Pressed 2,
        // Selected 3 (hover colour), Disabled 4 (base colour).
        switch (state)
        {
            case 0:
                text.color = baseTextColor;
                break;

            case 1:
                text.color = textHoverColor;
                break;

            case 2:
                text.color = textClickColor;
                break;

            case 3:
                text.color = textHoverColor;
                break;

            case 4:
                text.color = baseTextColor;
                break;

            default:
                return;
        }
    }
}
