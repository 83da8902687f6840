/*
 * A two-step use for player units. OnTwoStepUse collects adjacent units that carry Buff_Triangle
 * and opens ShipDirPanel so one can be chosen. Picking a target runs Do, which starts the
 * cooldown, adds args[0] to that target's triangle count and hides the panel. The panel's preview
 * callback adds to countPreview instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 为相邻的一个三角装置增加 N 点计数
/// </summary>
public class Skill_TriangledOtherAll : ShipUnitSkill, ITwoStepUse,IUse
{
    public bool OnTwoStepUse()
    {
        if (shipUnitController is PlayerShipUnitController)
        {
            List<ShipUnitController> unitControllers = new List<ShipUnitController>();
            GetAroundUnitsAction(unit =>
            {
                if (unit.GetBuff<Buff_Triangle>() != null)
                {
                    unitControllers.Add(unit);
                }
            },ShipUnitTag.NoLimit);
            // With no adjacent triangle the use is refused by returning false.
            if (unitControllers.Count == 0)
            {
                return false;
            }
            Singleton<UIManager>.Instance().ShowPanel<ShipDirPanel>(FilePath.shipDirPanel, UI_Layer.Middle,
                panel =>
                {
                    panel.Init(unitControllers, Do, OnUsePreview);
                }, false);
        }
        // Non-player units skip the panel and still return true.
        return true;
    }

    public void OnUse()
    {
        SkillTextFlow();
    }

    public void OnUsePreview(ShipUnitController target)
    {
        target.GetBuff<Buff_Triangle>().countPreview.Value +=args[0];
    }

    public void OnUsePreview()
    {
        
    }

    void Do(ShipUnitController target)
    {
        OnUseCD();
        target.GetBuff<Buff_Triangle>().count.Value += args[0];
        Singleton<UIManager>.Instance().HidePanel(FilePath.shipDirPanel); 
    }
}
