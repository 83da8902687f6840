/*
 * When a frontmost unit with this skill loses, it is queued. At the end of turn calculation, each
 * queued unit passes double its added power to a random surviving cannon on the ship, and then all
 * queued units are removed. The queue is static and shared by every instance: the first to handle
 * OnTurnCaculateEnd processes and clears it, and the rest find it empty. OnTurnCaculatePre empties
 * it when each calculation starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_JumpFrogPlayer : ShipUnitSkill, ITurnCaculatePre, ILose, ITurnCaculateEnd, IRangeEffectUnit
{
    static List<ShipUnitController> lose = new List<ShipUnitController>();

    public void OnLose(DamageMaker damageMaker)
    {
        if (IsFrontest())
        {
            lose.Add(shipUnitController);
            SkillTextFlow();
        }
    }

    public void OnTurnCaculateEnd()
    {
        if (lose.Count > 0)
        {
            var list = new List<ShipUnitController>();
            foreach (var unit in GetShipCannons())
            {
                if (!lose.Contains(unit))
                {
                    list.Add(unit);
                }
            }
            // With no surviving cannon to receive power, the lost units are just removed.
            if (list.Count == 0)
            {
                foreach (var unit in lose)
                {
                    shipController.RemoveUnit(unit);
                }
                lose.Clear();
                return;
            }
            for (int i = 0; i < lose.Count; i++)
            {
                // Each lost unit draws its target on its own, so several lost units can land on
                // the same cannon.
                var targetUnit = Utils.UtilsClass.GetRandom<ShipUnitController>(list);
                // Example: an added total of 3 becomes 6 on the target; a total of 0 moves nothing
                // and plays no effect.
                int power = lose[i].GetUnitPowerAddedTotal();
                if (power > 0)
                {
                    power *= 2;
                    targetUnit.LoadPower(new PowerData(PowerDataType.PowerAdded, power), false);
                    JumpFrogEffect(lose[i], targetUnit);
                }
            }
            foreach (var unit in lose)
            {
                shipController.RemoveUnit(unit);
            }
            lose.Clear();
        }
    }

    public void OnTurnCaculatePre()
    {
        lose.Clear();
    }

    public void JumpFrogEffect(ShipUnitController caster, ShipUnitController target)
    {
        // The effect spawns at the lost unit; its first child is moved to the target, and
        // Effect_Follow is initialised with the target's transform.
        var effect = UIManager.Instance().VFXEffect("Unit/JumpFrog", caster.transform.position, 3f);
        effect.transform.GetChild(0).transform.position = target.transform.position;
        effect.transform.GetComponent<Effect_Follow>().Init(target.transform);
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannons())
        {
            // Every other cannon can receive power, so all cannons except this unit are reported.
            if (unit != shipUnitController)
            {
                action(unit);
            }
        }
    }
}
