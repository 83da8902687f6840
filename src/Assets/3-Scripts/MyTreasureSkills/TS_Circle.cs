/*
 * On receiving its own treasure, stores args[0] and args[1] as a talent global value. It then
 * finds the current pilot's talent whose data ID equals args[0] and, treating it as a
 * TA_DrawACircle, asks it to refresh its circle.
 */
using UnityEngine;
public class TS_Circle : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            SetTalentGlobalValue(args[0], args[1]);
            var data = Singleton<ShipDatasManager>.Instance().currentPilotData;
            if (data != null)
            {
                foreach (var talent in data.talentSkills)
                {
                    if (talent.dataTalent.ID == args[0])
                    {
                        (talent as TA_DrawACircle).RefreshCircle();
                        return;
                    }
                }
            }
        }
    }
}
