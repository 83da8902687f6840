/*
 * Keeps the pool of power colour entries for a core in three lists: a normal pool, a CD pool and a
 * removal-preview list. Each entry is a PowerColorWeight, whose setter clamps the colour into the
 * range White to Purple. AddWeight inserts at a random position, and removal checks the normal
 * pool before the CD pool. AddWeight, ResetWeight and both RemoveWeight overloads post a localized
 * battle info message through the UI manager. GetDic counts entries per colour.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents one entry in the pool. Equals is not overridden, so Contains and Remove match by
/// reference, and two entries of the same colour stay distinct.
/// </summary>
public class PowerColorWeight
{
    PowerColor _powerColor;

    public PowerColor powerColor
    {
        get
        {
            return _powerColor;
        }

        set
        {
            _powerColor = value;

            // Any value whose int is below 1 is stored as White, and any value above Purple's int
            // is stored as Purple; values in range are kept.
            if ((int)_powerColor < 1)
            {
                _powerColor = PowerColor.White;
            }
            if ((int)_powerColor > (int)PowerColor.Purple)
            {
                _powerColor = PowerColor.Purple;
            }
        }
    }

    /// <summary>
    /// The setter does not run here, so _powerColor stays at default(PowerColor), which has the
    /// value 0.
    /// </summary>
    public PowerColorWeight()
    {
    }

    public PowerColorWeight(PowerColor powerColor)
    {
        this.powerColor = powerColor;
    }
}

public class PowerColorCore
{
    public List<PowerColorWeight> powerColorWeights = new List<PowerColorWeight>();//正常池
    public List<PowerColorWeight> powerColorWeightsCD = new List<PowerColorWeight>();//CD池

    /// <summary>
    /// Holds entries taken out by RemoveWeightPreview; only ClearWeight empties this list.
    /// </summary>
    public List<PowerColorWeight> powerColorWeightsRemovePreview = new List<PowerColorWeight>();

    public PowerColorCore(List<PowerColorWeight> powerColorWeights)
    {
        // Stores the given list itself as the normal pool, not a copy of it.
        this.powerColorWeights = powerColorWeights;
    }

    /// <summary>
    /// Counts entries in the normal pool only. For example, White, Blue, White gives White 2 and
    /// Blue 1; entries in the CD pool are not counted.
    /// </summary>
    public Dictionary<PowerColor, int> GetDic()
    {
        Dictionary<PowerColor, int> dicPowerColors = new Dictionary<PowerColor, int>();
        foreach (PowerColorWeight powerColorWeight in powerColorWeights)
        {
            if (dicPowerColors.ContainsKey(powerColorWeight.powerColor))
            {
                dicPowerColors[powerColorWeight.powerColor]++;
            }
            else
            {
                dicPowerColors.Add(powerColorWeight.powerColor, 1);
            }
        }

        return dicPowerColors;
    }

    /// <summary>
    /// Appends the entry without a random position and without a message, which suits building the
    /// pool.
    /// </summary>
    public void InitAddWeight(PowerColor powerColor)
	{
        powerColorWeights.Add(new PowerColorWeight(powerColor));
    }

    public void AddWeight(PowerColor powerColor)
    {
        // The index comes from RandomRange(0, Count), so the new entry's place in the order is
        // random.
        int index = Utils.UtilsClass.RandomRange(0, powerColorWeights.Count);
        powerColorWeights.Insert(index, new PowerColorWeight(powerColor));

        Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Color/BattleAdd"), PowerData.GetPowerColorDes(powerColor)));
    }

    /// <summary>
    /// Looks in the normal pool first and then in the CD pool. The message is posted even when the
    /// entry was in neither list.
    /// </summary>
    public void RemoveWeight(PowerColorWeight powerColorWeight)
    {
        if (powerColorWeights.Contains(powerColorWeight))
        {
            powerColorWeights.Remove(powerColorWeight);
        }
        else if (this.powerColorWeightsCD.Contains(powerColorWeight))
        {
            this.powerColorWeightsCD.Remove(powerColorWeight);
        }

        Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Color/BattleRemove"), PowerData.GetPowerColorDes(powerColorWeight.powerColor)));
    }

    public void ResetWeight(PowerColorWeight powerColorWeight, PowerColor powerColor)
    {
        // The setter clamps the colour, so the message reports the stored colour, which can differ
        // from the argument.
        powerColorWeight.powerColor = powerColor;
        Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Color/BattleReset"), PowerData.GetPowerColorDes(powerColorWeight.powerColor)));
    }

    /// <summary>
    /// Takes the last matching entry in the normal pool, or failing that the last match in the CD
    /// pool. When no entry has the colour, nothing is removed and no message is posted.
    /// </summary>
    public void RemoveWeight(PowerColor powerColor)
    {
        PowerColorWeight target = null;
        foreach (PowerColorWeight powerColorWeight in powerColorWeights)
        {
            if (powerColorWeight.powerColor == powerColor)
            {
                target = powerColorWeight;
            }
        }

        if (target == null)
        {
            foreach (PowerColorWeight powerColorWeight in powerColorWeightsCD)
            {
                if (powerColorWeight.powerColor == powerColor)
                {
                    target = powerColorWeight;
                }
            }
        }

        if (target != null)
        {
            // Remove returns false when the target came from the CD pool, so the second Remove
            // takes it out there.
            if (!powerColorWeights.Remove(target))
            {
                powerColorWeightsCD.Remove(target);
            }
            Singleton<UIManager>.Instance().CreateBattleCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Color/BattleRemove"), PowerData.GetPowerColorDes(powerColor)));
        }
    }

    /// <summary>
    /// Searches the same way as RemoveWeight, but moves the found entry into the preview list
    /// without posting a message. An entry found in the CD pool is added to the preview but is not
    /// removed from the CD pool.
    /// </summary>
    public void RemoveWeightPreview(PowerColor powerColor)
    {
        PowerColorWeight target = null;
        foreach (PowerColorWeight powerColorWeight in powerColorWeights)
        {
            if (powerColorWeight.powerColor == powerColor)
            {
                target = powerColorWeight;
            }
        }

        if (target == null)
        {
            foreach (PowerColorWeight powerColorWeight in this.powerColorWeightsCD)
            {
                if (powerColorWeight.powerColor == powerColor)
                {
                    target = powerColorWeight;
                }
            }
        }

        if (target != null)
        {
            powerColorWeightsRemovePreview.Add(target);
            this.powerColorWeights.Remove(target);
        }
    }

    /// <summary>
    /// Empties all three lists. The normal list may still be the one passed to the constructor, in
    /// which case the caller's list is emptied too.
    /// </summary>
    public void ClearWeight()
    {
        this.powerColorWeights.Clear();
        this.powerColorWeightsCD.Clear();
        this.powerColorWeightsRemovePreview.Clear();
    }

    /// <summary>
    /// White gives Blue; every other colour, including Blue and Purple, gives Purple.
    /// </summary>
    public static PowerColor GetUpperPowerColor(PowerColor color)
    {
        if (color == PowerColor.White)
        {
            return PowerColor.Blue;
        }

        return PowerColor.Purple;
    }

    /// <summary>
    /// Purple gives Blue; every other colour gives White, so Blue steps down to White.
    /// </summary>
    public static PowerColor GetLowerPowerColor(PowerColor color)
    {
        if (color == PowerColor.Purple)
        {
            return PowerColor.Blue;
        }

        return PowerColor.White;
    }

    /// <summary>
    /// Shuffles the given list in place through the utility method; the ref argument is never
    /// reassigned.
    /// </summary>
    public void RanmdomOrder(ref List<PowerColorWeight> target)
    {
        Utils.UtilsClass.ShuffleListPowerSystem(target);
    }
}
