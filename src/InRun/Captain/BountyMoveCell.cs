/*
 * Shows a move reward by formatting the ItemMove's move into the BountyCell/BountyMoveCell/Des
 * translation.
 */
using Lean.Localization;

public class BountyMoveCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = string.Format(LeanLocalization.GetTranslationText(string.Format("BountyCell/{0}/Des", GetType().Name)), ((ItemMove)item).move);
    }
}
