/// <summary>
/// 消耗行动力增益
/// </summary>
/// 附加上此技能的单位
/// args[0]为能量增益值
public class Skill_CostMoveToPowerAdded : ShipUnitSkill, IUse, IUpdater, IRangeEffectUnit
{
    private Buff_Use buff;

    public void OnUse()
    {
        // Each use costs one move point and loads args[0] PowerAdded into every cannon on this
        // unit's ship. At zero moves the use does nothing.
        if (shipController.shipData.currentMove > 0)
        {
            shipController.shipData.SetMove_Battle(-1);
            OnRangeEffectUnit(delegate (ShipUnitController unit)
            {
                unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            });
            SkillTextFlow();
        }
    }

    public void OnUpdater()
    {
        if (buff == null)
        {
            // Buff_Use is looked up lazily; while none exists, the useable flag is not touched.
            buff = GetBuff<Buff_Use>();
        }
        if (buff == null)
        {
            return;
        }
        // The skill is usable only in the player turn with move points left, the same gate as
        // OnUse's currentMove check.
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            buff.useable = false;
            return;
        }
        if (shipData.currentMove == 0)
        {
            buff.useable = false;
            return;
        }
        buff.useable = true;
    }

    public void OnUsePreview()
    {
        if (shipController.previewCurrentMove > 0)
        {
            // previewCurrentMove is decremented through ref, so each preview spends one preview
            // move, and previews stop once it reaches zero.
            shipController.shipData.SetMove_BattlePreview(ref shipController.previewCurrentMove, -1);
            OnRangeEffectUnit(delegate (ShipUnitController unit)
           {
               unit.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
           });
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetShipCannons())
        {
            action.Invoke(item);
        }
    }
}
