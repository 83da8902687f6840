/*
 * Offers a chance to level up units, and Check needs GetRandomUpgradeableUnits(3) to return at
 * least three. Do opens a change panel sized 2 plus upgradeLimit, where Change previews each
 * leveled-up Clone. OverHandle rolls each slot, reverts failures, advances jumpID by the success
 * count and appends failed names before successful ones.
 */
using System.Collections.Generic;
using Lean.Localization;
using Utils;

public class OC_SelectUnitByChance_1740 : OptionContent
{
    public override bool Check()
    {
        if (GetRandomUpgradeableUnits(3) == null || GetRandomUpgradeableUnits(3).Count < 3)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Change, ToEventOver, ToEventCancel, option.des, 2+Define.defineValue.upgradeLimit);
            panel.overAction = OverHandle;
        });

    }

    private UnitData Change(UnitData unitData)
    {
        UnitData a = UnitData.Clone(unitData);
        // A unit whose LvUp fails gets no preview, and null is returned.
        if (!a.LvUp())
        {
            return null;
        }
        return a;
    }

    private void OverHandle(List<UnitData> inputs, List<UnitData> outputs, List<UnitSelectSlot> slots)
    {
        List<UnitData> successDataList = new List<UnitData>();
        List<UnitData> failDataList = new List<UnitData>();
        for (int i = 0; i < inputs.Count; i++)
        {
            // A slot succeeds only when the roll exceeds args[0]. With args[0] = 40, a roll of 55
            // keeps the upgrade and a roll of 30 reverts it.
            if (args[0] < UtilsClass.RandomRange(0, 100))
            {
                successDataList.Add(outputs[i]);
            }
            else
            {
                failDataList.Add(inputs[i]);
                // A failure puts the input back as the output and clears the slot's input.
                outputs[i] = inputs[i];
                slots[i].unitDataInput = null;
            }
        }
        // Two successes out of three move jumpID up by 2.
        option.jumpID = option.jumpID + successDataList.Count;
        for (int i = 0; i < failDataList.Count; i++)
        {
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(failDataList[i].GetData().Name), RareColor.GetColorByRare(failDataList[i].GetData().Rare));
        }
        for (int i = 0; i < successDataList.Count; i++)
        {
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(successDataList[i].GetData().Name), RareColor.GetColorByRare(successDataList[i].GetData().Rare));
        }
    }

}
