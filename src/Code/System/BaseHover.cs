/*
 * Swaps an image's sprite and shows a tooltip or a linked panel while the pointer is over this UI
 * element. Awake finds the Image on this object or a child, remembers its original sprite, and
 * registers pointer enter and exit handlers on an EventTrigger, adding one if none exists. On
 * enter, a linked panel takes precedence over the shared tips panel, and exit hides whichever was
 * shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseHover : BasePanel
{
    /// <summary>
    /// Captured in Awake so that pointer exit can put it back after the hover sprite.
    /// </summary>
    private Sprite baseSprite;
    public Sprite hoverSprite;
    public ShowDir showDir = ShowDir.down;
    [TextArea(4, 6)]
    public string des;
    public BasePanel showGameObject;
    public string hoverSound = "Button/Button_Hover";
    public bool translated;
    public Image targetImage { get; private set; }
    protected EventTrigger eventTrigger;
    public bool center;

    protected override void Awake()
    {
        base.Awake();
        if (targetImage == null)
        {
            targetImage = GetComponent<Image>();
        }
        if (targetImage == null)
        {
            targetImage = GetComponentInChildren<Image>();
        }
        // Throws if neither this object nor any child has an Image.
        baseSprite = targetImage.sprite;

        if (eventTrigger == null)
        {
            eventTrigger = GetComponent<EventTrigger>();
            if (eventTrigger == null)
            {
                eventTrigger = gameObject.AddComponent<EventTrigger>();
            }
        }
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.PointerEnter, eventTrigger, OnPointEnter);
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.PointerExit, eventTrigger, OnPointExit);

    }

    public virtual void OnPointEnter(BaseEventData baseEventData)
    {
        // With no description and no linked panel, enter does nothing, not even the sprite swap or
        // sound, while exit still runs.
        if (string.IsNullOrEmpty(des) && showGameObject == null) return;
        if (hoverSprite != null)
        {
            targetImage.sprite = hoverSprite;
        }
        if (!string.IsNullOrEmpty(hoverSound))
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + hoverSound);
        }


        if (showGameObject != null)
        {
            showGameObject.Show();
            return;
        }

        // The tips panel gets width 280 and is anchored to this element's RectTransform, and
        // translated selects RefreshTranslated for des.
        Singleton<UIManager>.Instance().ShowPanel<CommonTips>(FilePath.commonTips, UI_Layer.System, (panel) =>
        {
            panel.Init(280, showDir, GetComponent<RectTransform>());
            if (!translated)
                panel.Refresh(transform, showDir, des);
            else panel.RefreshTranslated(transform, showDir, des);
        });
    }
    public virtual void OnPointExit(BaseEventData baseEventData)
    {
        if (hoverSprite != null)
        {
            targetImage.sprite = baseSprite;
        }

        if (showGameObject != null)
        {
            showGameObject.Hide();
            return;
        }

        // Hidden without being destroyed, so the next hover can reuse it.
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.commonTips);
    }

}
