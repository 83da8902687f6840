/*
 * Turns a shield break on this ship's side into a Buff_PowerRate source on this unit. A break
 * during the player turn applies the buff at once. A break at another time sets num to 1 as a
 * pending flag. The next player turn init consumes that flag, applies the buff and shows the
 * active sprite; otherwise it shows the normal sprite.
 */
using UnityEngine;

public class Skill_ShieldToZeroPowerRate : ShipUnitSkill, IShieldBreak, IPlayerTurnInit
{
    Sprite normal;
    Sprite active;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normal = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_emergency");
        active = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_emergency_active");
    }

    public void OnPlayerTurnInit()
    {
        // num is used as a 0/1 pending flag, not as a count.
        if(num.Value == 1)
        {
            num.Value = 0;
            shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();
            ChangeSprite(active);
        }
        else ChangeSprite(normal);
    }

    public void OnShieldBreak(ShipData shipData)
    {
        if (!IsSameFlag(shipData)) return;
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
        {
            shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();
        }
        else
        {
            // Defers the buff to the next OnPlayerTurnInit.
            num.Value = 1;
        }
        SkillTextFlow();
    }

    public void OnShieldBreakPreview(ShipData shipData)
    {
        if (!IsSameFlag(shipData)) return;

        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
        {
            shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();
        }
        else
        {
            // The preview records the deferred case in numPreview, leaving num untouched.
            numPreview.Value = 1;
        }
    }
}
