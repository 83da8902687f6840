/*
 * All frog units share one static list of losers for a turn calculation. The list is cleared at
 * the pre-step, and a unit that loses while frontmost adds itself. At the end step, the first
 * instance that sees a non-empty list handles every entry. Each loser gives twice its added-power
 * total to a random cannon of this ship that is not in the list, with a jump effect. Then all
 * losers are removed and the list is cleared, so other instances find it empty. With no such
 * cannon, the losers are simply removed.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

using Lean.Localization;

public class Skill_JumpFrog : ShipUnitSkill, ITurnCaculatePre, ILose, ITurnCaculateEnd, IRangeEffectUnit
{
    /// <summary>
    /// Static, so shared by every instance rather than held per unit.
    /// </summary>
    private static List<ShipUnitController> lose = new List<ShipUnitController>();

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
            List<ShipUnitController> list = new List<ShipUnitController>();

            foreach (var e in GetShipCannons())
            {
                if (!lose.Contains(e))
                {
                    list.Add(e);
                }
            }

            if (list.Count == 0)
            {
                foreach (var e in lose)
                {
                    this.shipController.RemoveUnit(e);
                }

                lose.Clear();

                return;
            }

            for (int i = 0; i < lose.Count; i++)
            {
                // Chosen anew for each loser from the same unchanged list.
                ShipUnitController random = list.GetRandom();

                // An added total of 3 passes 6; a total of 0 or less passes nothing and plays no
                // effect.
                int n = lose[i].GetUnitPowerAddedTotal();

                if (n > 0)
                {
                    n *= 2;
                    random.LoadPower(new PowerData(PowerDataType.PowerAdded, n));
                    JumpFrogEffect(lose[i], random);
                }
            }

            foreach (var e in lose)
            {
                this.shipController.RemoveUnit(e);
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
        Singleton<UIManager>.Instance().VFXEffect("Unit/JumpFrog", caster.transform.position, 3f).transform.GetComponent<Effect_Follow>().Init(target.transform);
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var e in GetShipCannons())
        {
            // The range shows this ship's other cannons, excluding this unit.
            if (e == shipUnitController)
            {
                continue;
            }

            action(e);
        }
    }
}
