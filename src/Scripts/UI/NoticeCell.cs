/*
 * An icon that shows a notice tooltip on hover and flashes before hiding when the turn calculation
 * ends. Awake finds the image and makes sure it has an EventTrigger. Init must follow to register
 * the hover handlers, start the image effect and subscribe Disable to turnCaculateEnd, which
 * OnDestroy removes. Enable shows the icon again after Disable has hidden it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Utils;

public class NoticeCell : BasePanel
{
    protected Image itemImage;

    protected EventTrigger eventTrigger;

    bool hovering;

    protected override void Awake()
    {
        base.Awake();

        itemImage = GetController<Image>("Image");

        if (eventTrigger == null)
            eventTrigger = itemImage.gameObject.AddComponent<EventTrigger>();

    }



    public void Init()
    {
        UtilsClass.SetEventTrigger(EventTriggerType.PointerEnter, eventTrigger, OnPointEnter);
        UtilsClass.SetEventTrigger(EventTriggerType.PointerExit, eventTrigger, OnPointExit);
        Singleton<UIManager>.Instance().ImageEffect(itemImage, 2, 0.5f);

        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculateEnd, Disable);
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculateEnd, Disable);
    }

    public void Enable()
    {
        itemImage.enabled = true;
        itemImage.GetComponent<ImageEffect>().gameObject.SetActive(true);
    }

    void Disable()
    {
        // Plays the blink effect and then hides the image. The null check covers the cell being
        // destroyed before the callback runs, and an open tooltip is closed if the pointer was
        // still over the icon.
        Singleton<UIManager>.Instance().ImageEffectTimes(itemImage, 5, 1, 5, 0.25f, () =>
        {
            if (itemImage != null)
            {
                itemImage.enabled = false;
                itemImage.GetComponent<ImageEffect>().gameObject.SetActive(false);
                if (hovering)
                {
                    Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
                }
            }
        });
    }


    public virtual void OnPointEnter(BaseEventData baseEventData)
    {
        // The outline material marks the hover, and OnPointExit clears it.
        itemImage.material = Materials.GetMaterial(FilePath.outlineUI);
        hovering = true;
        Singleton<UIManager>.Instance().ShowPanel(FilePath.itemTipsPanel, UI_Layer.System, (ItemTipsPanel panel) =>
        {

            panel.SetPos(transform.position + Vector3.left * 0.5f, null, 1.5f);
            panel.CreateTip("NoticeCell/Title", "NoticeCell/Des", ShowDir.left, transform);

        }, false);

    }

    public virtual void OnPointExit(BaseEventData baseEventData)
    {
        itemImage.material = null;
        hovering = false;
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }



}
