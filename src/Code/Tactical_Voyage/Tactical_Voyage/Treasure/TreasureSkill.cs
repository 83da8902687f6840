/*
 * Base for treasure-backed battle skills. Init copies the treasure's data, count and arguments and
 * sets up normal skill hooks. OnInitController then binds the ship controller, sets up battle
 * skill hooks and listens for the preview-start event. RemoveListener undoes the controller stage
 * and RemoveInitListener undoes the Init stage. Helpers let subclasses blink the treasure's cell,
 * swap its sprite, or play the battle panel effect when power is created.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TreasureSkill : BattleSkill
{
    public ItemTreasure itemTreasure;
    public DynamicValue<int> count;
    public DynamicValue<int> countPreview;
    public Tool.Database.DataTreasure dataTreasure;

    public List<int> args = new List<int>();

    public virtual void Init(Tool.Database.DataTreasure dataTreasure,
        ShipData shipData,
        ItemTreasure itemTreasure)
    {
        this.dataTreasure = dataTreasure;
        this.shipData = shipData;
        this.itemTreasure = itemTreasure;

        // Each change to count is written back to itemTreasure.count through the callback.
        count = new DynamicValue<int>(itemTreasure.count);
        count.callback += delegate
        {
            itemTreasure.count = count.Value;
        };

        countPreview = new DynamicValue<int>(itemTreasure.count);
        countPreview.callback += delegate
        {
            itemTreasure.count = count.Value;
        };

        // args keeps Args in order so subclasses can index it, e.g. args[0]; Init appends, so
        // calling it twice would double the list.
        for (int i = 0; i < dataTreasure.Args.Length; i++)
        {
            args.Add(dataTreasure.Args[i]);
        }

        InitNormalSkill();
    }

    public virtual void OnInitController(ShipController shipController)
    {
        this.shipController = shipController;

        InitBattleSkill();
        // Must be paired with RemoveListener, which removes this same PreviewCount handler.
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, PreviewCount);
    }

    void PreviewCount(ShipUnitController target)
    {
        // Every preview start resets the preview count to the real count.
        countPreview.Value = count.Value;
    }

    public void RemoveInitListener()
    {
        RemoveNormalSkill();
    }

    public virtual void RemoveListener()
    {
        RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, PreviewCount);
    }

    protected void Blink()
    {
        // With no treasure cell, this call does nothing.
        if (itemTreasure.treasureCell != null)
        {
            itemTreasure.treasureCell.Blink();
        }
    }

    protected void BlinkPreview()
    {
        if (itemTreasure.treasureCell != null)
        {
            itemTreasure.treasureCell.Blink();
        }
    }

    public virtual Sprite GetSprite()
    {
        return Singleton<ResourcesManager>.Instance().Load<Sprite>(dataTreasure.SpritePath);
    }

    protected void SetSprite(string path)
    {
        if (itemTreasure.treasureCell != null)
        {
            itemTreasure.treasureCell.itemImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(path);
            // The blink image reuses the newly loaded sprite so both images match.
            itemTreasure.treasureCell.blinkImage.sprite = itemTreasure.treasureCell.itemImage.sprite;
        }
    }

    protected void CorePosImageEffect()
    {
        var battlePanel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);
        // The effect plays only when the battle panel exists, is active and the treasure has a
        // cell.
        if (battlePanel != null && battlePanel.gameObject.activeSelf && itemTreasure.treasureCell != null)
        {
            battlePanel.ImageEffect(itemTreasure.treasureCell.itemImage.sprite);
        }
    }

    /// <summary>
    /// Both power-creation overrides play the panel effect once per call, then delegate to
    /// BattleSkill.
    /// </summary>
    protected override EnergyData CreatePower()
    {
        CorePosImageEffect();
        return base.CreatePower();
    }

    protected override List<EnergyData> CreatePowers(int count)
    {
        CorePosImageEffect();
        return base.CreatePowers(count);
    }

    protected void DisableTreasure()
    {
        itemTreasure.DisableTreasure();
    }
}
