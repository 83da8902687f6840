/*
 * Base for buffs on a ship unit, keeping real and preview copies of their counters (count,
 * countLimit, once), whose callbacks refresh an ExhibitController icon. Init wires both sides and
 * InitPreview wires only the preview side. The inited flags make this wiring one-shot until Remove
 * or RemovePreview resets them. Buffs implementing IWin, ILose or IEqual subscribe to
 * battleResult, and their handlers are stored per result status, adjusted for which side owns the
 * buff. Preview hooks copy real values into the preview fields without callbacks, and Clone and
 * CopyValue use reflection to duplicate or transfer dynamic-value fields.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Buff基类
/// </summary>
public class Buff :BattleSkill,IPreviewStart,IPreviewEndOver,ICloneable
{
    public string keyWordString;

    /// <summary>
    /// Guards InitOnce; only Remove clears it, so real callbacks are not added twice.
    /// </summary>
    public bool inited;
    /// <summary>
    /// Guards InitOncePreview; only RemovePreview clears it.
    /// </summary>
    public bool initedPreview;

    /// <summary>
    /// Created lazily by InitResultCheck and handed to the base result check together with
    /// resultActionDic.
    /// </summary>
    public DynamicValue<ResultStatus> resultCheck;

    /// <summary>
    /// Result status to handler list; one status may hold several handlers.
    /// </summary>
    public Dictionary<ResultStatus, List<Action<DamageMaker>>> resultActionDic;

    /// <summary>
    /// References are set before the once-initializers so that the InitData, InitDataPreview and
    /// InitBattleSkill overrides run with shipUnitController, shipData and isPlayer already filled.
    /// </summary>
    public virtual void Init(ShipUnitController shipUnitController)
    {
        this.shipUnitController = shipUnitController;
        this.shipData = shipUnitController.shipController.shipData;
        this.shipController = shipUnitController.shipController as ShipController;
        this.isPlayer = shipUnitController.shipController.playerflag;

        // InitBattleSkill runs only from InitOncePreview, so the real path depends on this second
        // call too.
        this.InitOnce();
        this.InitOncePreview();
    }

    //**关键！！
    //**关键！！
    public virtual void InitPreview(ShipUnitController shipUnitController)
    {
        this.shipUnitController = shipUnitController;
        this.shipData = shipUnitController.shipController.shipData;
        this.shipController = shipUnitController.shipController as ShipController;
        this.isPlayer = shipUnitController.shipController.playerflag;

        this.InitOncePreview();
    }

    private void InitOnce()
    {
        if (!this.inited)
        {
            // Handlers are added with +=, so only the inited flag prevents them from being added
            // twice.
            this.count.callback += this.SetNum;
            this.countLimit.callback += this.SetNum;

            this.InitData();

            this.inited = true;

            // Assigned rather than added, so this replaces any earlier set-limit callback on once.
            this.once.setLimitCallback = this.OnceHandler;
        }
    }

    private void InitOncePreview()
    {
        if (!this.initedPreview)
        {
            this.countPreview.callback += this.SetNumPreview;
            this.countLimitPreview.callback += this.SetNumPreview;

            this.InitDataPreview();
            // Placed inside the preview guard, so skill registration repeats only after
            // RemovePreview clears initedPreview.
            this.InitBattleSkill();

            this.initedPreview = true;

            this.oncePreview.setLimitCallback = this.OnceHandlerPreview;
        }
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();

        if(this is IWin || this is ILose || this is IEqual)
        {
            // Removing before adding keeps a single subscription when InitBattleSkill runs again
            // after a preview reset.
            EventCenter.Instance().RemoveEventListener<BattleResultInfo, ResultStatus>(EventName.battleResult, this.CheckBattleResult);
            EventCenter.Instance().AddEventListener<BattleResultInfo, ResultStatus>(EventName.battleResult, this.CheckBattleResult);
        }
        if(this is IWin)
        {
            // Results are read from the player's side: a player buff runs OnWin on win, while an
            // enemy buff runs OnWin on lose.
            this.InitResultCheck(this.isPlayer ?ResultStatus.win:ResultStatus.lose, (this as IWin).OnWin);
        }
        if (this is ILose)
        {
            this.InitResultCheck(this.isPlayer ? ResultStatus.lose : ResultStatus.win, (this as ILose).OnLose);
        }
        if(this is IEqual)
        {
            // A draw is the same for both sides, so no flip is needed.
            this.InitResultCheck(ResultStatus.equal, (this as IEqual).OnEqual);
        }
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        if (this is IWin || this is ILose || this is IEqual)
        {
            EventCenter.Instance().RemoveEventListener<BattleResultInfo, ResultStatus>(EventName.battleResult, this.CheckBattleResult);
        }
        if (this is IWin)
        {
            this.RemoveResultCheck(this.isPlayer ? ResultStatus.win : ResultStatus.lose, (this as IWin).OnWin);
        }
        if (this is ILose)
        {
            this.RemoveResultCheck(this.isPlayer ? ResultStatus.lose : ResultStatus.win, (this as ILose).OnLose);
        }
        if (this is IEqual)
        {
            this.RemoveResultCheck(ResultStatus.equal, (this as IEqual).OnEqual);
        }
    }

    public void InitResultCheck(ResultStatus resultStatus,Action<DamageMaker> action)
    {
        if(this.resultActionDic == null)
        {
            this.resultActionDic = new Dictionary<ResultStatus, List<Action<DamageMaker>>>();
        }
        if(this.resultCheck == null)
        {
            this.resultCheck = new DynamicValue<ResultStatus>();
        }
        // A handler registered twice is stored twice, and RemoveResultCheck removes one occurrence
        // per call.
        if(!this.resultActionDic.ContainsKey(resultStatus))
        {
            this.resultActionDic.Add(resultStatus, new List<Action<DamageMaker>>());
        }
        this.resultActionDic[resultStatus].Add(action);
    }

    public void RemoveResultCheck(ResultStatus resultStatus, Action<DamageMaker> action)
    {
        // Does nothing when no handler was ever registered for that status.
        if(this.resultActionDic!=null && this.resultActionDic.ContainsKey(resultStatus))
        {
            this.resultActionDic[resultStatus].Remove(action);
        }
    }

    protected void CheckBattleResult(BattleResultInfo battleResultInfo,ResultStatus resultStatus)
    {
        // Forwards to the base overload with this buff's unit, result value and handler map.
        this.CheckBattleResult(battleResultInfo, this.shipUnitController, this.resultCheck, this.resultActionDic);
    }

    private bool OnceHandler(bool value)
    {
        // An unchanged value skips the icon update, so only real transitions show or hide it.
        if (value == once.Value)
        {
            return value;
        }

        if (value)
        {
            if (this.exhibitController != null)
            {
                this.exhibitController.Show();
            }
        }
        else
        {
            if (this.exhibitController != null)
            {
                this.exhibitController.Hide();
            }
        }

        return value;
    }

    //预览器
    private bool OnceHandlerPreview(bool value)
    {
        // The same logic as OnceHandler, but compared against the preview flag.
        if (value == this.oncePreview.Value)
        {
            return value;
        }

        if (value)
        {
            if (this.exhibitController != null)
            {
                this.exhibitController.Show();
            }
        }
        else
        {
            if (this.exhibitController != null)
            {
                this.exhibitController.Hide();
            }
        }
        return value;
    }

    /// <summary>
    /// Hooks for subclasses, empty here; they run once per init cycle.
    /// </summary>
    protected virtual void InitData()
    {

    }

    protected virtual void InitDataPreview()
    {
    }

    protected virtual void SetNum()
    {
        // Shows count even when countLimit triggered the refresh.
        if (this.exhibitController != null)
        {
            this.exhibitController.SetNum(this.count.Value);
        }
    }
    protected virtual void SetNumPreview()
    {
        if (this.exhibitController != null)
        {
            this.exhibitController.SetNumPreview(this.countPreview.Value);
        }
    }


    /// <summary>
    /// Real-side counters; their callbacks redraw the icon number.
    /// </summary>
    public DynamicValue<int> count = new DynamicValue<int>(0);
    public DynamicValue<int> countLimit = new DynamicValue<int>(0);

    /// <summary>
    /// Preview copies, overwritten from the real counters when a preview starts or ends.
    /// </summary>
    public DynamicValue<int> countPreview = new DynamicValue<int>(0);
    public DynamicValue<int> countLimitPreview = new DynamicValue<int>(0);

    public bool showNum = true;

    public ExhibitController exhibitController;

    protected ShipUnitController shipUnitController;

   public Buff()
    {
    }


    public virtual void CreateExhibitController()
    {

    }

    protected void CreateExhibitControllerHandle(Sprite sprite)
    {
        // An icon already owned by this buff means nothing is created, so repeated calls do not
        // stack icons.
        if (this.exhibitController != null)
        {
            if (this.exhibitController.buff == this)
            {
                return;
            }
        }
        if (this.shipUnitController.shipUnitVisual.ExhibitContent != null)
        {
            this.exhibitController = ResourcesManager.Instance().Load<GameObject>(FilePath.exhibit).GetComponent<ExhibitController>();
            this.exhibitController.transform.SetParent(shipUnitController.shipUnitVisual.ExhibitContent);
            // Scale is reset after reparenting so the icon is not distorted by the parent's scale.
            this.exhibitController.transform.localScale = Vector3.one;

            this.exhibitController.Init(this, sprite);
            this.exhibitController.AniTween();

            // Draws whichever number is current: preview values while a preview runs, otherwise
            // real ones.
            if (!PreviewManager.Instance().isPreviewing)
            {
                this.SetNum();
            }
            else
            {
                this.SetNumPreview();
            }
        }
        else
        {
            // With no container, no icon is made and the unit's ID is logged.
            UnityEngine.Debug.LogError(this.shipUnitController.unitData.GetData().ID);
        }
    }

    /// <summary>
    /// Detaches the real callbacks, takes the buff off the unit's list and destroys its icon; the
    /// next Init wires the real side again.
    /// </summary>
    public virtual void Remove()
    {
        this.RemoveBattleSkill();

        this.inited = false;
        this.count.callback = null;
        this.count.setLimitCallback = null;
        this.countPreview.callback = null;
        this.countPreview.setLimitCallback = null;

        //这里要卸载，不然Skill会纠缠不会被销毁    
        this.once.setLimitCallback = null;
        this.oncePreview.setLimitCallback = null;

        if (this.shipUnitController != null)
        {
            this.shipUnitController.buffs.Remove(this);
        }
        if (this.exhibitController != null)
        {
            this.exhibitController.DestroySelf();
        }
    }

    /// <summary>
    /// Leaves the real callbacks and inited flag in place, and records the buff in
    /// buffRemovePreviews as removed during preview.
    /// </summary>
    public virtual void RemovePreview()
    {
        this.RemoveBattleSkill();

        this.countPreview.callback = null;
        this.countPreview.setLimitCallback = null;

        //这里要卸载，不然Skill会纠缠不会被销毁    
        this.oncePreview.setLimitCallback = null;

        //预览模式置false，手动,方便外部临时赋值预览数据
        this.initedPreview = false;

        if (this.shipUnitController != null)
        {
            this.shipUnitController.buffs.Remove(this);
            this.shipUnitController.buffRemovePreviews.Add(this);
        }

        if (this.exhibitController != null)
        {
            this.exhibitController.DestroySelf();
        }
    }

    /// <summary>
    /// A property the unit's data lacks reads as 0.
    /// </summary>
    protected int GetProperty(string key)
    {
        if (this.shipUnitController.unitData.GetData().Propertys.ContainsKey(key))
        {
            return this.shipUnitController.unitData.GetData().Propertys[key];
        }
        else
        {
            return 0;
        }
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        this.PreviewStart();
    }

    protected virtual void PreviewStart()
    {
        // Uses no-callback setters so syncing does not trigger SetNumPreview before the preview
        // changes anything.
        this.countPreview.SetValueNoCallBack(this.count.Value);
        this.countLimitPreview.SetValueNoCallBack(this.countLimit.Value);
    }

    public void OnPreviewEndOver()
    {
        // Brings the preview back to the real values, then PreviewEndOver redraws the real count
        // by default.
        this.countPreview.SetValueNoCallBack(this.count.Value);
        this.countLimitPreview.SetValueNoCallBack(this.countLimit.Value);

        this.PreviewEndOver();
    }

    protected virtual void PreviewEndOver()
    {
        this.SetNum();
    }


    public object Clone()
    {
        // MemberwiseClone is shallow; each public IDynamicValue field that is cloneable is then
        // replaced by its clone, so the copy's counters change independently, while other
        // references such as exhibitController stay shared.
        Buff buffCopy = (Buff)this.MemberwiseClone();

        foreach (var field in buffCopy.GetType().GetFields())
        {
            if (typeof(IDynamicValue).IsAssignableFrom(field.FieldType))
            {
                var fieldCopy = (field.GetValue(this) as ICloneable)?.Clone() as ICloneable;
                if (fieldCopy != null)
                {
                    field.SetValue(buffCopy, fieldCopy);
                }
            }
        }


        return buffCopy;
    }

    /// <summary>
    /// Each public dynamic-value field of src is copied into the same field here without callbacks,
    /// so the target must be of a type that declares src's fields.
    /// </summary>
    public void CopyValue(Buff src)
    {
        foreach (var fieldCopy in src.GetType().GetFields())
        {
            if (fieldCopy.GetValue(this) is IDynamicValue)
            {
                (fieldCopy.GetValue(this) as IDynamicValue).SetValueNoCallBack((fieldCopy.GetValue(src) as IDynamicValue).GetValue());
            }
        }
    }
}
