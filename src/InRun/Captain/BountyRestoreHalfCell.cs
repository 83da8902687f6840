/*
 * Shows a fixed translated description from a literal key, not the type name.
 */
using Lean.Localization;

public class BountyRestoreHalfCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = LeanLocalization.GetTranslationText("BountyCell/BountyRestoreCellHalf/Des");
    }
}
