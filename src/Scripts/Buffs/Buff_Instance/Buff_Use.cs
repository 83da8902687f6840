/*
 * Tracks a unit's use cooldown and usability, keeping real and preview values side by side.
 * InitData loads the counter and its limit from the unit's "US" property, OnTurnCount counts the
 * counter down, and CheckUseable reports ready at zero. OnUseCD and OnUseCDPreview run the skill's
 * use method, notify EventCenter listeners and restart the counter at its limit.
 */
using System;

//use:使用技能
public class Buff_Use : Buff, ITurnCount
{
    //是否可用(真实值)
    private bool _useable = true;

    //非立即使用(预览值)
    public bool useablePreview = true;

    /// <summary>
    /// 是否可用
    /// 预览中读写预览值
    /// </summary>
    public bool useable
    {
        // An inactive unit always reads as unusable; otherwise the preview flag is returned during
        // a preview and the real flag at other times.
        get
        {
            if (!shipUnitController.shipUnitActive)
            {
                return false;
            }
            if (PreviewManager.Instance().isPreviewing)
            {
                return useablePreview;
            }
            return _useable;
        }

        // A write during a preview changes only the preview flag; a real write also copies into
        // the preview flag, so later previews start from the committed value.
        set
        {
            if (PreviewManager.Instance().isPreviewing)
            {
                useablePreview = value;
            }
            else
            {
                _useable = value;
                useablePreview = _useable;
            }
        }
    }

    //是否使用完毕
    public bool turnUsed = false;

    //使用顺序
    public int sameTimeOrder = 0;

    /// <summary>
    /// 初始化数据(buff)
    /// </summary>
    /// <param name="shipUnitController"></param>
    public override void Init(ShipUnitController shipUnitController)
    {
        //先赋值
        base.Init(shipUnitController);

        keyWordString = "KeyWord/Use";

        CreateExhibitController();
    }

    /// <summary>
    /// 预览
    /// </summary>
    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/Use";

        CreateExhibitController();
    }

    //展示控制器
    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(ResourcesManager.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "buff_use"));
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    protected override void InitData()
    {
        base.InitData();

        count.Value = GetProperty("US");
        countLimit.Value = GetProperty("US");

        // Clamps values below zero to 0, so extra OnTurnCount calls leave the counter at 0.
        count.setLimitCallback = delegate (int value)
        {
            if (value < 0)
                return 0;
            return value;
        };
    }

    /// <summary>
    /// 预览
    /// </summary>
    /// <returns></returns>
    protected override void InitDataPreview()
    {
        base.InitDataPreview();

        countPreview.Value = GetProperty("US");
        countLimitPreview.Value = GetProperty("US");

        countPreview.setLimitCallback = delegate (int value)
        {
            if (value < 0)
                return 0;
            return value;
        };
    }

    protected override void PreviewStart()
    {
        base.PreviewStart();
        // Each preview starts from the committed usability, not from what an earlier preview left.
        useablePreview = _useable;
    }

    /// <summary>
    /// 使用次数回合
    /// </summary>
    public void OnUseCD()
    {
        // Nothing happens while once is false. Otherwise OnUse runs first, the counter restarts at
        // its limit, and listeners get OnUse after the reset. The skill must implement IUse for
        // the cast to work.
        if (!once.Value)
        {
            return;
        }

        //触发执行use函数
        (shipUnitController.skill as IUse).OnUse();

        //执行计数
        count.Value = countLimit.Value;

        //Use相关物体
        EventCenter.Instance().EventTrigger<ShipUnitController, System.Action>(EventName.use, shipUnitController, (shipUnitController.skill as IUse).OnUse);

        AudioManager.Instance().PlaySound(FilePath.sound + "Button/Button_Select_3");
    }

    public void OnUseCDPreview()
    {
        if (!oncePreview.Value)
        {
            return;
        }

        //触发执行use函数(预览)
        (shipUnitController.skill as IUse).OnUsePreview();

        //Use相关物体
        EventCenter.Instance().EventTrigger<ShipUnitController, System.Action>(EventName.usePreview, shipUnitController, (shipUnitController.skill as IUse).OnUsePreview);

        // Unlike OnUseCD, the counter restarts only after listeners are notified, and no sound
        // plays.
        countPreview.Value = countLimitPreview.Value;
    }

    /// <summary>
    /// 计时
    /// </summary>
    public void OnTurnCount()
    {
        if (!once.Value)
        {
            return;
        }

        // With US = 3 the counter goes 3, 2, 1, 0 over three calls and then stays at 0.
        count.Value--;
    }

    /// <summary>
    /// 检查可用性
    /// </summary>
    public bool CheckUseable()
    {
        // Ready only for a player skill, with useable true and the real counter exactly 0. useable
        // also requires an active unit.
        if (shipUnitController.skill.isPlayer && useable && count.Value == 0)
        {
            return true;
        }
        return false;
    }

}
