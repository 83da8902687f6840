/*
 * Opens a selection panel with count 3, limited to units whose data has PowerSlot entries. End
 * refits one unit drawn at random from the selection, using a type from RandomRange(0, 3). It
 * appends both names and closes the panel that Do's callback stored.
 */
using System.Collections.Generic;
using Lean.Localization;
using Utils;

/// <summary>
/// 随机强化一个单位
/// </summary>
public class OC_SelectUnitRandomSlotForOne: OptionContent
{
    private SelectUnitPanel selectUnitPanel;
    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Select, End, ToEventOver, ToEventCancel, option.des, 3);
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
        // Only this one unit changes; the other selected units are left as they are.
        UnitData unit = unitDatas.GetRandom();
        int i = UtilsClass.RandomRange(0, 3);
        UnitData.AddSlotRefit(unit, (SlotRefitType)i);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unit.GetData().Name), RareColor.GetColorByRare(unit.GetData().Rare));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(UnitData.GetRefitString((SlotRefitType)i)));
        selectUnitPanel.Close();
    }
}
