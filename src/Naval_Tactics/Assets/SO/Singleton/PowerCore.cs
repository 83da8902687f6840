/*
 * Manages a battle core's pool of power entries in three lists: a main list, a secondary list
 * searched only when the main list has no match, and a list of entries taken out for preview.
 * Adding, removing and resetting entries posts a localized info message through the UI manager
 * singleton, but initial adds and previews do not. GetDic counts the main list's entries per power
 * value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PowerCore
{
    public List<PowerWeight> powerWeights = new List<PowerWeight>();
    /// <summary>
    /// 可以移除
    /// </summary>
    public List<PowerWeight> powerWeightsCD = new List<PowerWeight>();
    /// <summary>
    /// 已移除
    /// </summary>
    public List<PowerWeight> powerWeightsRemovePreview = new List<PowerWeight>();
    /// <summary>
    /// Counts only the main list, so powers [2, 3, 2] give {2: 2, 3: 1}, and an empty list gives an
    /// empty dictionary.
    /// </summary>
    public Dictionary<int,int> GetDic()
    {
        Dictionary<int,int> dic=new Dictionary<int, int>();
        foreach (var item in powerWeights)
        {
            if (dic.ContainsKey(item.power))
            {
                dic[item.power] += 1;
            }
            else
            {
                dic.Add(item.power,1);
            }
        }
        return dic;
    }
  
    public PowerCore(List<PowerWeight> powerWeights)
    {
        // Stores the caller's list itself rather than a copy, so later changes through this class
        // are visible to the caller.
        this.powerWeights = powerWeights;
    }
    public void InitAddWeight(int power)
    {
        // Appends with no message, for building the starting pool.
        powerWeights.Add(new PowerWeight(power));
    }
    public void AddWeight(int power)
    {
        int randIndex = Utils.UtilsClass.RandomRange(0, powerWeights.Count);
        // Inserts at a random index, so the new entry lands at a random place in the order instead
        // of always at the end.
        powerWeights.Insert(randIndex,new PowerWeight(power));
        Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/BattleAdd"),power));
    }
    public void RemoveWeight(PowerWeight powerWeight)
    {
        // Searches the main list first, then the secondary list, and posts the message even when
        // the entry is in neither.
        if (powerWeights.Contains(powerWeight))
        {
            powerWeights.Remove(powerWeight);
        }
        else if (powerWeightsCD.Contains(powerWeight))
        {
            powerWeightsCD.Remove(powerWeight);
        }
        Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/BattleRemove"),powerWeight.power));
    }
    public void ResetWeight(PowerWeight powerWeight,int power)
    {
        // Changes the entry in place, so whichever list holds it sees the new value.
        powerWeight.power = power;
        Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/BattleReset"),powerWeight.power));
    }
    public void RemoveWeight(int power)
    {
        PowerWeight removeWeight = null;
        // There is no break, so the last match wins: with two entries of power 3, the later one is
        // removed.
        foreach (var item in powerWeights)
        {
            if (item.power == power)
            {
                removeWeight = item;
            }
        }
        if(removeWeight ==null)
        foreach (var item in powerWeightsCD)
        {
            if (item.power == power)
            {
                removeWeight = item;
            }
        }
        if (removeWeight != null)
        {
            // Remove returns false when the entry is not in the main list, which means it was
            // found in the secondary list.
            if (!powerWeights.Remove(removeWeight))
                powerWeightsCD.Remove(removeWeight);
            Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/BattleRemove"),power));
        }
    }
    public void RemoveWeightPreview(int power)
    {
        PowerWeight removeWeight = null;
        foreach (var item in powerWeights)
        {
            if (item.power == power)
            {
                removeWeight = item;
            }
        }
        if (removeWeight == null)
            foreach (var item in powerWeightsCD)
            {
                if (item.power == power)
                {
                    removeWeight = item;
                }
            }
        if (removeWeight != null)
        {
            // Moves the match to the preview list and takes it out of the main list only, without
            // posting a message.
            powerWeightsRemovePreview.Add(removeWeight);
            powerWeights.Remove(removeWeight);
        }
    }
    public void ClearWeight()
    {
        powerWeights.Clear();
        powerWeightsCD.Clear();
        powerWeightsRemovePreview.Clear();
    }
    public void RanmdomOrder(ref List<PowerWeight> target)
    {
        // Shuffles the given list in place; the ref parameter is never reassigned.
        Utils.UtilsClass.ShuffleListPowerSystem<PowerWeight>(target);
    }
}
