/// <summary>
/// 消耗行动力创造夜光核
/// </summary>
/// 附加上此技能的单位
/// args[0]为创造颜色
public class Skill_CostMoveToCore : ShipUnitSkill, IUse, IUpdater
{
    private Buff_Use buff;

    public void OnUse()
    {
        // One move point buys one CreatePower call with 9 and the color args[0]. With no move
        // points left, nothing happens.
        if (shipController.shipData.currentMove > 0)
        {
            shipController.shipData.SetMove_Battle(-1);
            CreatePower(9, (PowerColor)args[0], true, false);
            SkillTextFlow();
        }
    }

    public void OnUpdater()
    {
        if (buff == null)
        {
            buff = GetBuff<Buff_Use>();
        }
        if (buff == null)
        {
            return;
        }
        // Buff_Use is marked useable only during the player turn and while move points remain. If
        // no Buff_Use exists, the flag is left alone.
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
            // The preview spends from previewCurrentMove, which is passed by ref, so repeated
            // previews count down separately from the real move points.
            shipController.shipData.SetMove_BattlePreview(ref shipController.previewCurrentMove, -1);
            CreatePowerPreview(9, (PowerColor)args[0]);
        }
    }
}
