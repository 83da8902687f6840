/*
 * Presents a treasure reward. The description formats the treasure's translated name into the
 * type-keyed text. The image shows the treasure's own sprite instead of the reward-tag icon.
 * Hovering opens the shared item tips panel to the left, and leaving hides it without destroying
 * it.
 */
using Lean.Localization;
using UnityEngine;

public class BountyTreasureCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = string.Format(LeanLocalization.GetTranslationText(string.Format("BountyCell/{0}/Des", GetType().Name)), LeanLocalization.GetTranslationText(((ItemTreasure)item).dataTreasure.Name));
    }

    public override void SetImage()
    {
        itemImage.GetComponent<ButtonExtraImageProperty>().enabled = false;
        itemImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(((ItemTreasure)item).dataTreasure.SpritePath);
        // A white tint leaves the loaded sprite in its own colours.
        itemImage.color = Color.white;
    }

    public override void OnPointEnter()
    {
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) => 
        {
            panel.CreateTip(item, ShowDir.left);
            panel.SetPos(transform.position, GetComponent<RectTransform>(), 2);
        });
    }

    public override void OnPointExit()
    {
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
}
