/*
 * Shows an extra-days reward by formatting the item's num into the translation keyed
 * BountyCell/BountyExtraDaysCell/Des.
 */
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BountyExtraDaysCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = string.Format(LeanLocalization.GetTranslationText(string.Format("BountyCell/{0}/Des", GetType().Name)), ((ItemExtraDays)item).num);
    }
}
