/*
 * While IsCenter reports this unit on a center cell, each turn calculation creates one power of
 * color args[0]. OnUpdater switches between the active and normal sprites loaded at init to match
 * that state on every update. The range view marks the ship's center cells, and it lists this unit
 * as an error unit while it is off center.
 */
using UnityEngine;
/// <summary>
/// 中心核
/// </summary>
/// 附加上此技能的单位
/// args[0]为生成的能量颜色
public class Skill_CenterCreateTurnEnd : ShipUnitSkill, ITurnCaculate, IUpdater, IRangeEffectSelfCell, IRangeEffectErrorUnit
{
    private Sprite activeSprite;
    private Sprite normalSprite;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_center_boiler");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_center_boiler_active");
    }

    public void OnRangeEffectErrorUnit(System.Action<ShipUnitController> action)
    {
        if (!IsCenter(shipUnitController))
        {
            action.Invoke(shipUnitController);
        }
    }

    public void OnRangeEffectSelfCell(System.Action<ShipCell> action)
    {
        foreach (ShipCell item in GetShipCenterCell())
        {
            action.Invoke(item);
        }
    }

    public void OnTurnCaculate()
    {
        if (!IsCenter(shipUnitController))
        {
            return;
        }
        CreatePower((PowerColor)args[0]);
        SkillTextFlow();
    }

    public void OnUpdater()
    {
        if (!IsCenter(shipUnitController))
        {
            ChangeSprite(normalSprite);
            return;
        }
        ChangeSprite(activeSprite);
    }
}
