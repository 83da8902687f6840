/*
 * Two-step usable skill in which the player picks a unit that has power slots and no Buff_Corrupt.
 * That unit then gets Buff_Corrupt and two AddSlotInBattle calls. The same eligibility filter
 * drives target listing, the range view and OnUpdater, which switches the Buff_Use useable flag.
 * Because the pick adds Buff_Corrupt, a burned unit drops out of the candidates while it holds
 * that buff. The white flag set by InitBattleSkill decides the slot amount, so InitBattleSkill
 * must run before any use.
 */
using System.Collections.Generic;
/// <summary>
/// 燃烧废料
/// </summary>
/// 附加上此技能的单位
public class Skill_BurnSlot : ShipUnitSkill, ITwoStepUse, IUse, IRangeEffectUnit, IUpdater
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // The flag is reset each battle, then set only if a TS_WhiteRoot treasure is held.
        white = false;

        foreach (ItemTreasure item in Singleton<ItemManager>.Instance().treasures)
        {
            if (item.skill is TS_WhiteRoot)
            {
                white = true;
                break;
            }
        }
    }

    public bool OnTwoStepUse()
    {
        // Only player units open the panel; for other units the method returns true without doing
        // anything.
        if (shipUnitController is PlayerShipUnitController)
        {
            result.Clear();
            foreach (ShipUnitController shipUnitController in GetShipUnits())
            {
                //没有能量槽位的排除
                if (shipUnitController.unitData.GetData().PowerSlot.Length == 0)
                {
                    continue;
                }
                if (shipUnitController.GetBuff<Buff_Corrupt>() != null)
                {
                    continue;
                }
                result.Add(shipUnitController);
            }
            // With no eligible target the method returns false. Otherwise the panel gets the list,
            // Do as the pick callback and OnUsePreview as the per-target preview.
            if (result.Count == 0)
            {
                return false;
            }
            else
            {
                Singleton<UIManager>.Instance().ShowPanel<ShipDirPanel>(FilePath.shipDirPanel, UI_Layer.Middle, delegate (ShipDirPanel panel)
                {
                    panel.Init(result, Do, OnUsePreview);
                });
            }
        }
        return true;
        void Do(ShipUnitController target)
        {
            OnUseCD();
            //加个槽位
            //加个buff无法使用技能
            target.AddBuff<Buff_Corrupt>();
            // With the white flag, each call adds 1; otherwise each adds args[0], so args[0] = 2
            // gives two calls of 2.
            if (white)
            {
                target.AddSlotInBattle(1);
                target.AddSlotInBattle(1);
            }
            else
            {
                target.AddSlotInBattle(args[0]);
                target.AddSlotInBattle(args[0]);
            }
            Singleton<UIManager>.Instance().HidePanel(FilePath.shipDirPanel);
        }
    }

    public void OnUse()
    {
        SkillTextFlow();
    }
    public void OnUsePreview(ShipUnitController target)
    {
        OnUseCDPreview();
        target.AddBuffPreview<Buff_Corrupt>();
        if (white)
        {
            target.AddSlotInBattlePreview(1);
            target.AddSlotInBattlePreview(1);
        }
        else
        {
            target.AddSlotInBattlePreview(args[0]);
            target.AddSlotInBattlePreview(args[0]);
        }
    }

    public void OnUsePreview()
    {

    }
    private Buff_Use buff;
    private bool white;

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        result.Clear();
        foreach (ShipUnitController shipUnitController in GetShipUnits())
        {
            //没有能量槽位的排除
            if (shipUnitController.unitData.GetData().PowerSlot.Length == 0)
            {
                continue;
            }
            if (shipUnitController.GetBuff<Buff_Corrupt>() != null)
            {
                continue;
            }
            result.Add(shipUnitController);
        }
        foreach (ShipUnitController item in result)
        {
            action.Invoke(item);
        }
    }
    private List<ShipUnitController> result = new List<ShipUnitController>();
    public void OnUpdater()
    {
        // Buff_Use is fetched once and then cached.
        if (buff == null)
        {
            buff = GetBuff<Buff_Use>();
        }
        foreach (ShipUnitController shipUnitController in GetShipUnits())
        {
            //没有能量槽位的排除
            if (shipUnitController.unitData.GetData().PowerSlot.Length == 0)
            {
                continue;
            }
            if (shipUnitController.GetBuff<Buff_Corrupt>() != null)
            {
                continue;
            }
            // The first eligible unit is enough to make the skill usable; only a search that finds
            // none sets it false.
            buff.useable = true;
            return;
        }
        buff.useable = false;
    }
}
