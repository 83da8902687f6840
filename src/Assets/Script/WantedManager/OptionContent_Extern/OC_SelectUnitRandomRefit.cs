/*
 * Adds one random refit to a chosen unit. Do opens a one-unit panel and keeps it in
 * selectUnitPanel, and Select admits only units whose data has PowerSlot entries. End draws the
 * refit type from RandomRange(0, 8), applies it, appends the unit and refit names, then closes the
 * stored panel.
 */
using System.Collections.Generic;
using Lean.Localization;
using Utils;

/// <summary>
/// 随机强化一个单位
/// </summary>
public class OC_SelectUnitRandomRefit : OptionContent
{
    private SelectUnitPanel selectUnitPanel;
    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Select, End, ToEventOver, ToEventCancel, option.des, 1);
            selectUnitPanel = panel;

        });
    }

    private UnitData Select(UnitData unitData)
    {
        if (unitData.GetData().PowerSlot.Length == 0)
        {
            return null;
        }
        else
        {

            return unitData;
        }
    }

    private void End(List<UnitData> unitDatas)
    {
        int i = UtilsClass.RandomRange(0, 8);
        UnitData.AddSlotRefit(unitDatas[0], (SlotRefitType)i);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(UnitData.GetRefitString((SlotRefitType)i)));
        // This relies on the panel reference that was stored when Do's ShowPanel callback ran.
        selectUnitPanel.Close();
    }
}
