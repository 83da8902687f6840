/*
 * Two mirrored cannon skills for an enemy ship, each driven by the transferAttcak flag on the
 * ship's TransferAIC before every player turn. The TrueCannon is awake while the flag is true, and
 * the FalseCannon is awake while it is false. Putting a cannon to sleep adds an infinite
 * Buff_Sleep, restores its normal sprite and turns its breathing lights off. Waking it removes the
 * sleep, shows the enable text flow, sets the active sprite and turns the lights on.
 * OnInitController fetches the sprites and the light effect, so it must run before any turn hook.
 */
using UnityEngine;

/// <summary>
/// 非锯刃炮
/// </summary>
public class Skill_TransferFalseCannon : ShipUnitSkill, IPlayerTurnPre
{
    private Sprite normalSprite;
    private Sprite activeSprite;
    private Effect_BreathingLights breathingLights;

    /// <summary>
    /// 初始化时
    /// </summary>
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        // The horizontal sprite variant is picked by appending the skill's first argument to the
        // path, and the active sprite adds an _active suffix to that name.
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_slash_horizontal_" + args[0].ToString());
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_slash_horizontal_" + args[0].ToString() + "_active");
        breathingLights = shipUnitController.shipUnitVisual.shipUnitMod.GetComponentInChildren<Effect_BreathingLights>();
        // The lights start off here and come on only when OnPlayerTurnPre wakes this unit.
        breathingLights.gameObject.SetActive(false);
    }
    public void OnPlayerTurnPre()
    {
        // Requires the ship controller to be an EnemyShipController whose AIController is a
        // TransferAIC, or an as-cast yields null and this line throws.
        if (((shipController as EnemyShipController).AIController as TransferAIC).transferAttcak == true)
        {
            // Checking shipUnitActive first makes the sleep or wake, with its text flow, happen
            // once per change rather than every turn.
            if(shipUnitController.shipUnitActive == true)//锯刃
            {
                this.AddBuff<Buff_Sleep>().SetSleepInfinite();
                ChangeSprite(normalSprite);
                breathingLights.gameObject.SetActive(false);
            }
        }
        else
        {
            if (shipUnitController.shipUnitActive == false)
            {
                this.RemoveBuff<Buff_Sleep>();
                SkillTextFlow("SkillTextFlow/Enable");
                ChangeSprite(activeSprite);
                breathingLights.gameObject.SetActive(true);
            }
        }
    }
}

/// <summary>
/// 锯刃炮
/// </summary>
public class Skill_TransferTrueCannon : ShipUnitSkill, IPlayerTurnPre
{
    private Sprite normalSprite;
    private Sprite activeSprite;
    private Effect_BreathingLights breathingLights;

    /// <summary>
    /// 初始化时
    /// </summary>
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_slash_vertical");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_slash_vertical_active");
        breathingLights = shipUnitController.shipUnitVisual.shipUnitMod.GetComponentInChildren<Effect_BreathingLights>();
        breathingLights.gameObject.SetActive(true);
    }
    public void OnPlayerTurnPre()
    {
        // This is the opposite test to the FalseCannon's, so the two cannons respond to the same
        // flag in opposite ways.
        if (((shipController as EnemyShipController).AIController as TransferAIC).transferAttcak == false)
        {
            if (shipUnitController.shipUnitActive == true)//非锯刃
            {
                this.AddBuff<Buff_Sleep>().SetSleepInfinite();
                ChangeSprite(normalSprite);
                breathingLights.gameObject.SetActive(false);
            }
        }
        else
        {
            if (shipUnitController.shipUnitActive == false)
            {
                this.RemoveBuff<Buff_Sleep>();
                SkillTextFlow("SkillTextFlow/Enable");
                ChangeSprite(activeSprite);
                breathingLights.gameObject.SetActive(true);
            }
        }
    }
}
