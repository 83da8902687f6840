/*
 * Trades a chosen unit for a set of choices and marks the bounty finished. Do clears cancel and
 * opens a one-unit panel. Select admits a unit only if a random draw with rarity limit Rare + 1
 * finds something, and End removes the unit and records it in remove. ToEventOver builds and shows
 * the choices unless the event was cancelled or nothing was removed.
 */
using System.Collections.Generic;
using Lean.Localization;

/// <summary>
/// 选择单位替换同稀有度单位  赏金
/// </summary>
public class OC_Select_ReplaceUnitByRare_Bounty : OptionContent
{
    private bool cancel = false;
    private UnitData remove = null;
    public override bool Check()
    {
        if (UnitData.GetPlayerUnits().Count > 0)
        {
            return true;
        }
        return false;
    }

    public override void Do()
    {
        option.isHangUp = true;
        cancel = false;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Select, End, ToEventOver, ToEventCancel, option.des, 1);
        });
    }

    private UnitData Select(UnitData unitData)
    {
        if (RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)(unitData.GetData().Rare + 1)) != null)
        {
            return unitData;
        }
        else
        {
            return null;
        }
    }

    private void End(List<UnitData> unitDatas)
    {
        if (unitDatas[0] != null)
        {
            remove = unitDatas[0];
            UnitData.RemovePlayerUnit(unitDatas[0]);
        }
    }

    protected override void ToEventCancel()
    {
        base.ToEventCancel(); 
        cancel = true;
    }

    protected override void ToEventOver()
    {
        // A cancel or an empty remove skips the reward and only runs the base ToEventOver.
        if (cancel||remove==null)
        {
            base.ToEventOver();
            return ;
        }

        // The bounty is marked finished before the base ToEventOver runs.
        SetBountyFinished();
        base.ToEventOver();

        int num = Define.defineValue.unitChoiceNum;
        // A removed unit of Rare 2 gives limit 3, the same value Select tested, and the removed
        // unit's id is excluded from the draw.
        int rare = remove.GetData().Rare +1;
        int load = 0;
        int unitID = 0;
        List<int> dontCreate = new List<int>() { remove.id };
        List<UnitData> unitDatas = RandomTypes.RandomByChoicesByRandomType(num, (RandomRareLimit)rare, (RandomUnitLimit)load, unitID, dontCreate);
        ChoiceProcess choiceProcess = new ChoiceProcess(1, unitDatas);
        WantedManager.Instance().SignChoiceProcess(choiceProcess);
        WantedManager.Instance().ShowChiocesAndSave(choiceProcess);
    }
}
