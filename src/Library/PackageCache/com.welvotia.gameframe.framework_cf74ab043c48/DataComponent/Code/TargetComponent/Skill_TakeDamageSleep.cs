/*
 * Adds power to an active unit each player turn and counts the damage it takes against the
 * threshold args[1]. Reaching the threshold strips every PowerAdded entry and resets the counter.
 * It also flags the unit, so the next player turn adds args[2] sleep counts, greys the laser arm
 * and makes the enemy AI yell. The counter shows as current/max on a Text part through a
 * DynamicValue callback. OnBattleStart must run before OnPlayerTurn, because it is where the line
 * renderer and the grey gradient are set up.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Skill_TakeDamageSleep : ShipUnitSkill,IPlayerTurnPreAfter,ILose,IPlayerTurn,IBattleStart
{
    bool lose = false;
    TextMeshPro text;
    /// <summary>
    /// Both values are exposed through extraArgs, and the callback hooked in init rewrites the text
    /// when currentDamage changes.
    /// </summary>
    DynamicValue<int> currentDamage = new DynamicValue<int>(0);
    DynamicValue<int> maxDamage = new DynamicValue<int>(0);
    private LineRenderer lineRenderer;
    private Gradient gradient;
    private Gradient grey;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        text = this.FindModPartComponentByName<TextMeshPro>("Text");
        extraArgs.Add(currentDamage);
        extraArgs.Add(maxDamage);
        maxDamage.Value = args[1];
        currentDamage.callback += UpdateSpecial;
        currentDamage.Value = 0;
    }

    void UpdateSpecial()
    {
        var str = string.Format("{0}/{1}", currentDamage.Value, maxDamage.Value);
        if (text != null)
            text.text = str;
    }

    public void OnLose(DamageMaker damageMaker)
    {
        if (shipUnitController.shipUnitActive)
        {
            // Damage counts only while the unit is active. With args[1] = 10, hits of 6 and 5
            // reach 11 and trigger the strip, and the counter restarts at 0 rather than at the 1
            // left over.
            currentDamage.Value += damageMaker.damage;


            if (currentDamage.Value >= args[1])
            {
                currentDamage.Value = 0;
                // PowerAdded entries are collected first and removed in a second loop, so the
                // container is not changed while it is being enumerated.
                List<PowerData> removeList = new List<PowerData>();
                foreach (var powerData in shipUnitController.powerDataContainer.GetPowerDatas())
                {
                    if (powerData.powerDataType == PowerDataType.PowerAdded)
                    {
                        removeList.Add(powerData);
                    }
                }

                foreach (var powerData in removeList)
                {
                    shipUnitController.powerDataContainer.RemovePowerData(powerData);
                }
                SkillTextFlow();
                // lose defers the sleep to OnPlayerTurn, which also clears the flag.
                lose = true;
            }
        }
    }

    public void OnPlayerTurnPreAfter()
    {
        if (shipUnitController.shipUnitActive)
        {
            // This is the added power that reaching the threshold later removes.
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
    }

    public void OnPlayerTurn()
    {
        if (lose)
        {
            lose = false;
            this.AddBuff<Buff_Sleep>().count.Value +=args[2];
            lineRenderer.colorGradient = grey;
            ((EnemyShipController) shipController).AIController.Yell(new string[]{"CustomYell/302_1", "CustomYell/302_2"});
        }
        else
        {
            lineRenderer.colorGradient = gradient;
        }
    }

    public void OnBattleStart()
    {
        // Built once, so later battle starts reuse the same renderer and gradients.
        if (this.lineRenderer == null)
        {
            if (shipUnitController.coor.y == 2)
            {
                this.lineRenderer = this.FindShipControllerModParticlePartByName<LineRenderer>("LaserArm");
            }
            else
            {
                this.lineRenderer = this.FindShipControllerModParticlePartByName<LineRenderer>("LaserArm (1)");
            }
            // The found gradient is saved for restoring. grey copies its colour keys but fixes
            // alpha at 0.1 across the whole range.
            this.gradient = this.lineRenderer.colorGradient;
            this.grey = new Gradient();
            this.grey.colorKeys = this.gradient.colorKeys;
            GradientAlphaKey[] GradientAlphaKeys = new GradientAlphaKey[2];
            GradientAlphaKeys[0] = new GradientAlphaKey(0.1f, 0f);
            GradientAlphaKeys[1] = new GradientAlphaKey(0.1f, 1f);
            this.grey.alphaKeys = GradientAlphaKeys;


        }
    }
}
