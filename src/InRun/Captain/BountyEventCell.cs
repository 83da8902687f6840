/*
 * Formats the encounter event's translated name, looked up by the item's event ID, into the
 * translation keyed BountyCell/BountyEventCell/Des.
 */
using Lean.Localization;
using Tool.Database;

public class BountyEventCell : BountyBaseCell
{
    public override void Refresh(Item item)
    {
        base.Refresh(item);
        des.text = string.Format(LeanLocalization.GetTranslationText(string.Format("BountyCell/{0}/Des", GetType().Name)), LeanLocalization.GetTranslationText(DataEncounterEventsManager.Instance().GetDataByID(((ItemEvent)item).eventID).Name));
    }
}
