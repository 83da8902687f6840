/*
 * Shows a bounty reward that is a unit by passing the item and pointer hover events on to a child
 * ItemCell and labelling the cell with the unit's translated name.
 */
using Lean.Localization;

public class BountyUnitCell : BountyBaseCell
{
    ItemCell itemCell;
    public override void Init(Item item, RewardTag rewardTag, UnityEngine.Events.UnityAction callback)
    {
        itemCell = GetComponentInChildren<ItemCell>();
        base.Init(item, rewardTag, callback);
        // The item must be an ItemUnit; any other Item makes this cast throw an
        // InvalidCastException.
        itemCell.Init((ItemUnit)item, false, ShowDir.left);
    }

    public override void Refresh(Item item)
    {
        base.Refresh(item);
        itemCell.Refresh((ItemUnit)item);
        des.text = LeanLocalization.GetTranslationText(((ItemUnit)item).unitData.GetData().Name);
        itemImage.color = UnityEngine.Color.white;
    }

    public override void OnPointEnter()
    {
        itemCell.OnPointEnter();
    }

    public override void OnPointExit()
    {
        itemCell.OnPointExit();
    }
}
