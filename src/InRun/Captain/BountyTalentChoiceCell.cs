/*
 * Shows the translation keyed BountyCell/BountyTalentChoiceCell/Des and ignores the item's
 * contents.
 */
using Lean.Localization;

public class BountyTalentChoiceCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = LeanLocalization.GetTranslationText(string.Format("BountyCell/{0}/Des", GetType().Name));
    }
}
