/// <summary>
/// 敌方位置
/// </summary>
/// 附加上此技能的单位
public class Skill_UpEnemySlotLevel : ShipUnitSkill, IEnemyTurnPre, ILoadPower, IRangeEffectUnit
{
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetOppositeShipUnits())
        {
            if (item.unitSlots.Count > 0)
            {
                action.Invoke(item);
            }
        }
    }

    public void OnEnemyTurnPre()
    {
        // Once per enemy turn pre, one slot raise is made available for real loads and one for
        // previews.
        num.Value = 1;
        numPreview.Value = 1;
    }

    public void OnLoadPower(PowerData powerData)
    {
        // Only loads into units on the other side count, and only when the load goes into a slot.
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (num.Value == 1 && powerData.slot != null)
        {
            // Rare 3 is the cap. A slot already at 3 is not raised, and num stays 1 for the next
            // load. A slot at rare 1 becomes 2 and uses up the raise.
            if (powerData.slot.rare != 3)
            {
                num.Value = 0;
                powerData.slot.SetRare(powerData.slot.rare + 1);
                SkillTextFlowSpecial();
            }
        }
    }
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (numPreview.Value == 1 && powerData.slot != null)
        {
            if (powerData.slot.rare != 3)
            {
                numPreview.Value = 0;
                powerData.slot.SetRarePreview(powerData.slot.rare + 1);
            }
        }
    }
}
