/*
 * When this unit receives power, picks one random unit in the opposing ship's line given by
 * OppositeShipY that has no Buff_Grip and has slots. It grips that unit with effects.
 * OnRangeEffectUnit highlights the same candidates, and OnPlayerTurnEnd only yells.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Utils;
//【啄木鸟】[战斗开始]：// [持续]：玩家回合开始，自动标记1个敌方单位为「钳制」状态（玩家回合结束若能量发动消耗最少的单位未被标记则该标记移除）。  （-「钳制」状态：无法发动能量点站位或单位，只能进行投掷；不受负面效果；回合结束时若不受伤则移除此状态）。[觉醒]：“多注意观察目标的动向。”

public class Skill_GripEnemy : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit, IPlayerTurnEnd
{

    /// <summary>
    /// A scratch list reused by both the load and the highlight methods. Each clears it first.
    /// </summary>
    List<ShipUnitController> list = new List<ShipUnitController>();
    public void OnPlayerTurnEnd()
    {
        // Yells in rounds 2, 6, 10 and so on.
        if (Singleton<BattleManager>.Instance().round % 4 == 2)
        {
            (shipController as EnemyShipController).AIController.Yell("CustomYell/604_1","CustomYell/604_2", "CustomYell/604_3");
        }
    }


    public void OnPowerLoaded(PowerData powerData)
    {
        // Only loads into this unit trigger the grip.
        if ((powerData.shipUnitController != shipUnitController))
        {
            return;
        }
        list.Clear();
        // Already gripped or slotless units are skipped, so the same unit is never gripped twice.
        foreach (var item in GetOppositeShipUnitsByLine(OppositeShipY()))
        {
            if (item.GetBuff<Buff_Grip>() == null)
            {
                if (item.GetSlotNum()>0)
                {
                    list.Add(item);
                }
            }
        }
        if (list.Count > 0)
        {
            // The list is non-empty here, so the random pick always has candidates.
            ShipUnitController shipUnit = Utils.UtilsClass.GetRandom<ShipUnitController>(list);
            Singleton<UIManager>.Instance().VFXEffect("Skill/GripCaster", this.shipUnitController.transform.position, 2);
            Singleton<UIManager>.Instance().VFXEffect("Skill/GripTarget", shipUnit.transform.position, 2);
            shipUnit.AddBuff<Buff_Grip>();
            SkillTextFlowSpecial();
        }   
        
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        
    }


    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        list.Clear();
        // Uses the same filter as OnPowerLoaded so the highlight matches the possible targets.
        foreach (var item in GetOppositeShipUnitsByLine(OppositeShipY()))
        {
            if (item.GetBuff<Buff_Grip>() == null)
            {
                if (item.GetSlotNum() > 0)
                {
                    action.Invoke(item);
                }
            }
        }
    }
}
