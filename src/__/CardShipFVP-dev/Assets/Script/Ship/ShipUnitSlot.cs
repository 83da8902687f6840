/*
 * Models one power slot on a ship unit, keeping a real and a preview copy of its tier (rare), its
 * loaded power and its empty list. While PreviewManager reports a preview, the rare property reads
 * and writes the preview copy, so a preview can change the tier without touching the real one. The
 * constructor subscribes to previewStart and previewEnd, which resync the preview tier from the
 * real tier. A load attempt checks that the slot is empty and passes the colour check, then raises
 * try-load events whose listeners can refuse the load through loadable. Clone makes a shallow
 * copy.
 */
using System;
using System.Collections.Generic;

public class ShipUnitSlot : ICloneable
{
    /// <summary>
    /// Writes through rare are capped at 3; values below 1 are only rejected in SetRare and
    /// SetRarePreview, not in the setter.
    /// </summary>
    const int maxRare = 3;
    const int minRare = 1;

	public int rarePreview;
	int rare_;
    /// <summary>
    /// Example: with rare_ 2, setting 5 during a preview makes rarePreview 3 and leaves rare_ at 2;
    /// reads after the preview return 2 again.
    /// </summary>
    public int rare
    {
        get
        {
            if (Singleton<PreviewManager>.Instance().isPreviewing)
            {
                return rarePreview ;
            }
            return rare_ ;
        }
        private set
        {
            if (Singleton<PreviewManager>.Instance().isPreviewing)
            {
                if (value > maxRare)
                    rarePreview = maxRare;
                else
                    rarePreview = value;
            }
            else
            {
                if (value > maxRare)
                    rare_ = maxRare;
                else
                    rare_ = value;
            }
        }
    }

    public PowerData powerData;
    public PowerData powerDataPreview;
    public List<PowerData> emptyDatas = new List<PowerData>();
    public List<PowerData> emptyDatasPreview = new List<PowerData>();

    public ShipUnitSlotVisual slotVisual;
    public ShipUnitController shipUnitController;
    //发射检查颜色使用的临时变量
    DynamicValue<bool> loadColorCheck = new DynamicValue<bool>(false);

    /// <summary>
    /// Both copies start equal, so reading rare gives the same value whether or not a preview is
    /// active; the finalizer calls RemoveListener.
    /// </summary>
    public ShipUnitSlot(int rare, ShipUnitController shipUnitController)
    {
        this.shipUnitController = shipUnitController;
        rare_ = rare;
        rarePreview = rare;
        AddListener();
    }
    ~ShipUnitSlot()
    {
        RemoveListener();
    }

    public void AddListener()
    {
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, PreviewStart);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEnd, PreviewEnd);
    }
    /// <summary>
    /// Discards any preview tier left over from an earlier preview, so each preview starts from the
    /// real tier.
    /// </summary>
    void PreviewStart(ShipUnitController target)
    {
        rarePreview = rare_;
    }
    /// <summary>
    /// Only when the preview changed the tier does it reset it, repaint the slot if a visual is
    /// bound and ask the unit to refresh through SetDescendingAndVisual.
    /// </summary>
    void PreviewEnd()
    {
        if (rarePreview != rare_)
        {
            rarePreview = rare_;
            if (slotVisual != null)
                slotVisual.SetColor();

            SetDescendingAndVisual();
        }
    }

    /// <summary>
    /// 检查能量颜色能否发射，如果能发射，就发射出去。
    /// 颜色小于单元颜色，无法发射，颜色大于等于单元的颜色就可以发射
    /// </summary>
    /// <param name="energyData"></param>
    public bool Load(EnergyData energyData, ref ShipUnitSlot shipUnitSlot)
    {
        // The slot must hold no real power. shipUnitSlot is set to this whenever the slot is
        // empty, even if the colour check or the load then fails. tryLoadPower fires before
        // tryLoadPowerAfter, and any listener may clear energyDataLoadInfo.loadable to refuse.
        // This method does not store powerData itself.
        if (powerData == null)
        {
            shipUnitSlot = this;
            if (LoadCheckColor(energyData))//颜色符合条件才可以
            {
                Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController>(EventName.tryLoadPower, energyData, shipUnitController);
                Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController>(EventName.tryLoadPowerAfter, energyData, shipUnitController);
                if (!energyData.energyDataLoadInfo.loadable) return false;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 检查能量颜色能否发射，如果能发射，就发射出去。
    /// 颜色小于单元颜色，无法发射，颜色大于等于单元的颜色就可以发射
    /// </summary>
    /// <param name="energyData"></param>
    public bool LoadPreview(EnergyData energyData, ref ShipUnitSlot shipUnitSlot)
    {
        // Both the real and the preview power must be empty, so a slot filled earlier in the same
        // preview is skipped; otherwise it mirrors Load with the preview event names.
        if (powerData == null && powerDataPreview == null)
        {
            shipUnitSlot = this;
            if (LoadCheckColorPreview(energyData))//颜色符合条件才可以
            {
                Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController>(EventName.tryLoadPowerPreview, energyData, shipUnitController);
                Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController>(EventName.tryLoadPowerAfterPreview, energyData, shipUnitController);
                if (!energyData.energyDataLoadInfo.loadable) return false;
                return true;
            }
        }
        return false;
    }
    public bool LoadCheckColor(EnergyData energyData)
    {
        // loadColorCheck is one shared object reset on each call. The base rule is (int)powerColor
        // >= rare, so a colour value of 2 against rare 3 fails unless a loadColorCheck listener
        // sets Value to true; listeners get this slot as well and may flip the result either way.
        loadColorCheck.Value = false;
        if ((int)(energyData.powerColor) >= rare)
        {
            loadColorCheck.Value = true;
        }

        Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController,DynamicValue<bool>,ShipUnitSlot>(EventName.loadColorCheck, energyData, shipUnitController, loadColorCheck,this);
		return loadColorCheck.Value;
    }
    /// <summary>
    /// Same base test, but it raises loadColorCheckPreview so that only preview listeners can
    /// change the result.
    /// </summary>
    public bool LoadCheckColorPreview(EnergyData energyData)
    {
        loadColorCheck.Value = false;
        if ((int)(energyData.powerColor) >= rare)
        {
            loadColorCheck.Value = true;
        }

        Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController,DynamicValue<bool>,ShipUnitSlot>(EventName.loadColorCheckPreview, energyData, shipUnitController, loadColorCheck,this);
		return loadColorCheck.Value;
    }
    /// <summary>
    /// The slot visual calls this while a power is dragged; loadColorCheckSlotVisual lets highlight
    /// listeners decide separately from real loading.
    /// </summary>
    public bool LoadCheckColorPowerVisual(EnergyData energyData)
    {
        loadColorCheck.Value = false;
        if ((int)(energyData.powerColor) >= rare)
        {
            loadColorCheck.Value = true;
        }

        Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController,DynamicValue<bool>,ShipUnitSlot>(EventName.loadColorCheckSlotVisual, energyData, shipUnitController, loadColorCheck,this);
		return loadColorCheck.Value;
    }

    /// <summary>
    /// The clear effect reads powerData's colour, so powerData must be set unless the ship is dead;
    /// the slot is emptied even when the effect is skipped.
    /// </summary>
    public void Empty()
    {
        if (!shipUnitController.shipController.isDead)//死亡就不播特效
        {
            slotVisual.OnClear(powerData.powerColor);
        }

        //清空弹药槽
        powerData = null;
    }
    /// <summary>
    /// Empties only powerDataPreview and leaves the real power in place.
    /// </summary>
    public void EmptyPreview()
    {
        if (!shipUnitController.shipController.isDead)//死亡就不播特效
        {
            slotVisual.OnClear(powerData.powerColor);
        }

        //清空弹药槽
        powerDataPreview = null;
    }

    /// <summary>
    /// Ignores an unchanged tier and anything below 1, while the setter caps values above 3.
    /// Because it writes through rare, a call during a preview changes only rarePreview, which
    /// PreviewEnd later undoes. After a change the slot colour and the unit are refreshed, so
    /// slotVisual must be bound.
    /// </summary>
    public void SetRare(int num)
    {
        if (rare == num) return;
        if (num < minRare) return;
        rare = num;

        slotVisual.SetColor();
        SetDescendingAndVisual();
    }

    /// <summary>
    /// Same body as SetRare: which copy changes depends only on the PreviewManager flag at the
    /// moment of the call.
    /// </summary>
    public void SetRarePreview(int num)
    {
        if (rare == num) return;
        if (num < minRare) return;
        rare = num;

        slotVisual.SetColor();
        SetDescendingAndVisual();
    }

    void SetDescendingAndVisual()
    {
        shipUnitController.SetDescendingAndVisual();
    }

    public void RemoveListener()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, PreviewStart);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEnd, PreviewEnd);
    }
        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares powerData, both lists, slotVisual and the
        /// controller with the original, and the constructor does not run, so the copy registers no
        /// listeners.
        /// </summary>
        public object Clone()
    {
        return MemberwiseClone();
    }
}
