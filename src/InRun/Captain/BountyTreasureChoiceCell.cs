/*
 * Shows the translation keyed BountyCell/BountyTreasureChoiceCell/Des; the base Refresh only
 * stores the item.
 */
using Lean.Localization;

public class BountyTreasureChoiceCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = LeanLocalization.GetTranslationText(string.Format("BountyCell/{0}/Des", GetType().Name));
    }
}
