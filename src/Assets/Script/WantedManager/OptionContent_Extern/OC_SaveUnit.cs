/*
 * Lets the player park one unit in the save's bounty-event slot. OnOptionInit reads that slot into
 * target, and Check offers the option only while the slot is empty. Do hangs the option and opens
 * a one-unit selection panel with no filter. Save then takes the chosen unit off the player,
 * writes it into the slot and appends its name.
 */
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine.Events;

/// <summary>
/// 暂时保存船只某单位数据
/// </summary>
public class OC_SaveUnit : OptionContent
{
    private UnitData target;
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        target = SaveManager.Instance().GetCurrentSaveShipData().unitDataForBountyEventSaveAndLoad;
    }

    public override bool Check()
    {
        if (target != null)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(null, Save, ToEventOver, ToEventCancel, option.des, 1);
        });
    }

    private void Save(List<UnitData> unitDatas)
    {
        UnitData.RemovePlayerUnit(unitDatas[0]);
        SaveManager.Instance().GetCurrentSaveShipData().unitDataForBountyEventSaveAndLoad = unitDatas[0];
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
        return;
    }
}
