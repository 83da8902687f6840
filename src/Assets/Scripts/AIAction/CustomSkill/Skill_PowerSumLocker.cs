/*
 * Counts the power the player loads into their units. Once the total reaches args[0], it locks
 * every power in the player's hand, and any power created afterwards, until the next player turn
 * starts. num holds the running total and powerSumLimit holds the limit, and both go into
 * extraArgs. A change to num refreshes the "x/y" text and a chain slider on the top UI layer. The
 * slider is created on the first OnPlayerTurnInit and destroyed in RemoveListener. The preview
 * path mirrors all of this with numPreview but locks nothing.
 */
using System;
using System.Collections.Generic;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class Skill_PowerSumLocker : ShipUnitSkill, ILoadPower, IPlayerTurnInit, ICreatePower, IRangeEffectSelfUnit
{
    /// <summary>
    /// Set from the load that reaches the limit until the next OnPlayerTurnInit. While it is set,
    /// OnCreatePower locks each new power.
    /// </summary>
    private bool isLock;
    private TextMeshPro text;
    private Slider lockSlider;
    private TextMeshProUGUI textLock;

    /// <summary>
    /// Copy of args[0], held as a DynamicValue so it can sit in extraArgs next to num.
    /// </summary>
    private DynamicValue<int> powerSumLimit = new DynamicValue<int>(0);
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        text = FindModPartComponentByName<TextMeshPro>("Text");
        extraArgs.Add(num);
        extraArgs.Add(powerSumLimit);
        isLock = false;
        powerSumLimit.Value = args[0];
        // The callback is attached before num is reset, so the reset can redraw the text through
        // UpdateSpecial.
        num.callback += UpdateSpecial;
        num.Value = 0;

        numPreview.callback += UpdateSpecialPreview;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        if (lockSlider != null)
        {
            lockSlider.GetComponent<UIAAHideController>().HideAndDestroy();
        }
    }

    private void UpdateSpecial()
    {
        // Without the "Text" part nothing is updated, not even the slider when it exists.
        if (text != null)
        {
            string str = string.Format("{0}/{1}", num.Value, powerSumLimit.Value);
            text.text = str;
            if (lockSlider != null)
            {
                textLock.text = string.Format(LeanLocalization.GetTranslationText("ExtraDes/92017_1", null), num.Value, powerSumLimit.Value);
                lockSlider.value = num.Value;
                lockSlider.maxValue = powerSumLimit.Value;
                // At or over the limit the slider and its label turn red, and below it they turn
                // yellow. For example, with a limit of 10 a total of 10 is red and a total of 9 is
                // yellow.
                if (num.Value >= powerSumLimit.Value)
                {
                    lockSlider.fillRect.GetComponent<Image>().color = red;
                    textLock.color = red;
                }
                else
                {
                    lockSlider.fillRect.GetComponent<Image>().color = yellow;
                    textLock.color = yellow;
                }
            }
        }
    }

    private void UpdateSpecialPreview()
    {
        if (text != null)
        {
            string str = string.Format("{0}/{1}", numPreview.Value, powerSumLimit.Value);
            text.text = str;
            if (lockSlider != null)
            {
                textLock.text = string.Format(LeanLocalization.GetTranslationText("ExtraDes/92017_1", null), numPreview.Value, powerSumLimit.Value);
                lockSlider.value = numPreview.Value;
                lockSlider.maxValue = powerSumLimit.Value;
                if (numPreview.Value >= powerSumLimit.Value)
                {
                    lockSlider.fillRect.GetComponent<Image>().color = red;
                    textLock.color = red;
                }
                else
                {
                    lockSlider.fillRect.GetComponent<Image>().color = yellow;
                    textLock.color = yellow;
                }
            }
        }
    }

    public void OnPlayerTurnInit()
    {
        // A lock lasts until this call, which resets the flag and sets the total back to 0 for the
        // new turn.
        if (isLock)
        {
            isLock = false;
            num.Value = 0;
            SkillTextFlow("SkillTextFlow/Clear");
        }
        // The slider is built once, on the first player turn, with its maximum set to args[0].
        if (lockSlider == null)
        {
            lockSlider = Singleton<ResourcesManager>.Instance()
            .Load<GameObject>(FilePath.effectUnit + "UI_SumLockerChain", Singleton<UIManager>.Instance().GetLayerFather(UI_Layer.Top).transform).GetComponent<Slider>();
            lockSlider.transform.localScale = Vector3.one;
            textLock = lockSlider.GetComponentInChildren<TextMeshProUGUI>();
            lockSlider.value = 0;
            lockSlider.maxValue = args[0];
            UpdateSpecial();
            SkillTextFlowSpecial();
        }
    }

    private Color red = UtilsClass.GetColor255(255, 76, 76, 200);
    private Color yellow = UtilsClass.GetColor255(244, 255, 153, 200);

    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController.shipController.playerflag)
        {
            // Only loads into player-side units count. Example with args[0] = 10: loads of 4 and
            // then 7 give totals of 4 and 11, and the second load triggers the lock. Each further
            // load while the total stays at or above the limit locks the hand and yells again.
            num.Value += powerData.power;
            if (num.Value >= args[0])
            {
                List<EnergyData> energyDatas = Singleton<PowerManager>.Instance().GetHandPowers();
                if (energyDatas.Count > 0)
                {
                    foreach (EnergyData energyData in energyDatas)
                    {
                        energyData.powerController.locked = true;
                    }
                }
                ((EnemyShipController)shipController).AIController
                    .Yell(new string[3] { "CustomYell/902_1", "CustomYell/902_2", "CustomYell/902_3" });
                SkillTextFlowSpecial();
                isLock = true;
            }
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController.shipController.playerflag)
        {
            numPreview.Value += powerData.power;
            if (numPreview.Value >= args[0])
            {
                SkillTextFlowSpecial();
            }
        }
    }

    public void OnCreatePower(EnergyData energyData)
    {
        if (isLock)
        {
            energyData.powerController.locked = true;
        }
    }

    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview)
    {
        
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        var res = OppositeShip().shipData.GetShipUnits();
        foreach (ShipUnitController shipUnit in res)
        {
            // Only opposite units with at least one unit slot are passed to the action.
            if(shipUnit.unitSlots.Count>0)
                action(shipUnit);
        }
    }
}
