/*
 * Two crit skills that add a source to the unit's Buff_PowerRate when a charge or a countdown
 * fires. Each one clears its visual cue when the turn calculation ends.
 */
using UnityEngine;

/// <summary>
/// 每回合蓄力暴击
/// </summary>
public class Skill_CriticalByTurn : ShipUnitSkill, ICharge, ITurnCaculateEnd
{
    private GameObject electric;

    /// <summary>
    /// 初始化时
    /// </summary>
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // The Electric mod part may be absent, so each use of it checks for null.
        electric = FindModPartByName("Electric");
    }
    public void OnCharge()
    {
        shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();
        SkillTextFlow();
        if (electric != null)
        {
            electric.SetActive(true);
        }
    }
    public void OnTurnCaculateEnd()
    {
        if (electric != null)
        {
            electric.SetActive(false);
        }
    }
    public void OnChargePreview()
    {
        // The preview path only adds a preview source and leaves the Electric part and the text
        // flow untouched.
        shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();
    }
}

/// <summary>
/// 倒计时结束时暴击
/// </summary>
public class Skill_CriticalCannonPlayer : ShipUnitSkill, ICountDown, ITurnCaculateEnd
{
    private bool isCrit;
    public void OnTurnCaculateEnd()
    {
        if (isCrit)
        {
            ChangeSprite("Sprites/Units/cannon_crit");
            // isCrit makes the sprite revert only after a countdown has set the active one, and
            // only once per countdown.
            isCrit = false;
        }
    }
    public void OnCountDown()
    {
        shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();
        ChangeSprite("Sprites/Units/cannon_crit_active");
        isCrit = true;
        SkillTextFlow();
    }
}
