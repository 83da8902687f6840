/*
 * Base class for talent effects. It binds a talent's data and arguments to a ship, mirrors the
 * per-talent counter into the Talent object through value callbacks, and drives the slot's text
 * and blink. Subclasses call Init first and then SignProcessText if they show progress, because
 * Init clears the callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalentSkill : BattleSkill
{
    public Talent talent;
    public Tool.Database.DataTalent dataTalent;
    [LitJson.Extensions.JsonIgnore]
    public TalentSlotResult slotResult;

    /// <summary>
    /// Filled by InitData from the talent data in order, so args[0] is the first configured value.
    /// </summary>
    public List<int> args = new List<int>();
    [LitJson.Extensions.JsonIgnore]
    public DynamicValue<int> count = new DynamicValue<int>(0);
    [LitJson.Extensions.JsonIgnore]
    public DynamicValue<int> countLimit = new DynamicValue<int>(0);

    public virtual void Init(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
    {
        InitData(shipData, talent, dataTalent);
        InitNormalSkill();
        // The callbacks are cleared before seeding, so the initial assignments fire no handlers
        // left from an earlier Init.
        count.callback = null;
        countLimit.callback = null;
        count.Value = talent.count;
        countLimit.Value = talent.count;
        count.callback = () =>
        {
            talent.count = count.Value;
        };
        // Both callbacks store count, not countLimit, into talent.count.
        countLimit.callback = () =>
        {
            talent.count = count.Value;
        };
    }

    public void InitData(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
    {
        this.shipData = shipData;
        this.dataTalent = dataTalent;
        this.talent = talent;
        for (int i = 0; i < dataTalent.Args.Length; i++)
        {
            args.Add(dataTalent.Args[i]);
        }
    }

    public virtual void OnInitController(ShipController shipController)
    {
        this.shipController = shipController;
        InitBattleSkill();
    }

    /// <summary>
    /// Unlike OnInitController, this does not start the battle listeners.
    /// </summary>
    public void SetController(ShipController shipController)
    {
        this.shipController = shipController;
    }

    public virtual void RemoveListener()
    {
        RemoveBattleSkill();
    }

    public virtual void Remove()
    {
        // Drops the battle and normal listeners, then the UI reference and the callbacks, so later
        // counter changes update nothing.
        RemoveListener();
        RemoveNormalSkill();
        slotResult = null;
        count.callback = null;
        countLimit.callback = null;
    }

    public virtual string GetExtraDes()
    {
        return null;
    }

    protected void SignProcessText()
    {
        count.callback += ProcessText;
        countLimit.callback += ProcessText;
    }

    protected virtual void ProcessText()
    {
        if (slotResult != null)
        {
            // While the talent is not triggered, shows "count/limit", for example "3/10";
            // afterwards it shows the localized finish text.
            if (!talent.trigger)
            {
                slotResult.processText.text = string.Format(count.GetPrivateValue() + "/" + countLimit.GetPrivateValue());
                return;
            }
            slotResult.processText.text = Lean.Localization.LeanLocalization.GetTranslationText("TalentPanel/Finish", null, true);
        }
    }

    protected void AddBountyEvent(int id)
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddBountyEvent(id);
    }

    public void Blink()
    {
        if (slotResult != null)
        {
            slotResult.Blink();
        }
    }

    protected void InitToCenter()
    {
        // The cell at (2,1) is the start cell; if it holds no unit, nothing moves.
        ShipCell startCell = shipData.grid.GetContent(2, 1);
        if (startCell.unitData == null)
        {
            return;
        }
        Vector2Int center = shipData.GetShipCenter();
        ShipCell centerCell = shipData.grid.GetContent(center.x, center.y);
        // Swaps the two cells' slots in the grid array and then their coor fields, so each cell's
        // coordinate matches its new slot. For example, with center (3,2), the unit from (2,1)
        // ends up at (3,2).
        Utils.UtilsClass.Swap(ref shipData.grid.gridArray[shipData.grid.GetIndex(2, 1)], ref shipData.grid.gridArray[shipData.grid.GetIndex(center.x, center.y)]);
        Utils.UtilsClass.Swap(ref startCell.coor, ref centerCell.coor);
    }
}
