/*
 * Replaces every ship power weight equal to args[0] with one of args[1]. Check fails on an empty
 * weight list and otherwise passes only when some weight's power equals args[0]. Do finds the
 * matches, then for each one removes it, adds args[1] and posts two info messages.
 */
using System.Collections.Generic;
using Lean.Localization;

/// <summary>
/// 将战舰所有属性Args[0]替换为Args[1]
/// </summary>
public class OC_ReplaceAllPowerTo : OptionContent
{
    public override bool Check()
    {
        if (ShipDatasManager.Instance().currentPlayerShipData.powerWeights.Count == 0)
        {
            return false;
        }

        foreach (var a in ShipDatasManager.Instance().currentPlayerShipData.powerWeights)
        {
            if (a.power == args[0])
            {
                return true;
            }
        }
        return false;
    }

    public override void Do()
    {
        // Matches are gathered first, so RemovePowerWeight and AddPowerWeight do not change the
        // weights collection while it is being enumerated.
        List<PowerWeight> remove = new List<PowerWeight>();
        foreach (var a in ShipDatasManager.Instance().currentPlayerShipData.powerWeights)
        {
            if (a.power == args[0])
            {
                remove.Add(a);
            }
        }

        // There is one replacement per match. Three weights of args[0] give three removals, three
        // added args[1] weights and six info messages.
        foreach (var a in remove)
        {
            ShipDatasManager.Instance().currentPlayerShipData.RemovePowerWeight(a);
            ShipDatasManager.Instance().currentPlayerShipData.AddPowerWeight(args[1]);
            UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), args[1]));
            UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), args[0]));
        }
    }
}
