/*
 * Shows one bounty reward entry in the UI. Init looks up the child text, image and button, wires
 * click and hover to virtual handlers, then calls Refresh with the item and SetImage. Subclasses
 * override Refresh to write the description, and may override SetImage and the hover pair.
 */
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BountyBaseCell : BasePanel
{
    public Item item;
    protected TextMeshProUGUI des;
    public ButtonExtension buttonExtension;
    protected Image itemImage;
    protected Image bottonImage;
    protected UnityAction callback;
    protected RewardTag rewardTag;
    protected EventTrigger eventTrigger;

    public virtual void Init(Item item, RewardTag rewardTag, UnityAction callback)
    {
        this.callback = callback;
        this.rewardTag = rewardTag;
        // Subclass Refresh overrides write to des, so these lookups have to run before Refresh.
        des = GetController<TextMeshProUGUI>("Des");
        itemImage = GetController<Image>("Image");
        bottonImage = GetController<Image>("ButtonImage");
        buttonExtension = GetComponentInChildren<ButtonExtension>();

        buttonExtension.AddOnClick(OnClick);
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);

        // Refresh runs before SetImage, so SetImage overrides can read the stored item.
        Refresh(item);
        SetImage();
    }

    protected virtual void OnClick()
    {
        // A null callback makes a click do nothing.
        if (callback != null)
        {
            callback();
        }
    }

    public virtual void SetImage()
    {
        itemImage.sprite = Wanted.GetSpriteByTag(rewardTag);
    }

    public virtual void Refresh(Item item)
    {
        this.item = item;
    }

    /// <summary>
    /// Empty by default; subclasses that show tips override this and OnPointExit.
    /// </summary>
    public virtual void OnPointEnter()
    {

    }

    public virtual void OnPointExit()
    {

    }
}
