/*
 * Keeps the player's hand of energies and draws each energy's number and color from two decks that
 * refill from their discards. It also mirrors the hand into a preview copy while a ship unit
 * preview runs. A real draw goes through CreatePower, which takes a number and a color from the
 * cores, and then Create, which takes a pooled PowerController, parents it under powerRoot and
 * adds its EnergyData to handPowers. RefreshPowerPosition then binds child i of powerRoot to slot
 * holder i. Preview creation fills only the preview lists and creates no controllers. Init must
 * run first, since it sets powerRoot, the holders and the input and event subscriptions that
 * RemoveListener removes, and InitCore fills the decks from the current ship data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PowerManager : Singleton<PowerManager>
{
    //能量核
    public PowerCore powerCore = new PowerCore(new List<PowerWeight>());

    //能量颜色核
    public PowerColorCore powerColorCore = new PowerColorCore(new List<PowerColorWeight>());

    //第一回合手上牌的抽取数量
    public int powerInitNum = 4;

    //每回合结束后抽取的数量
    public int powerNumEveryTurn = 3;

    //能量位置引导物
    public GameObject powerPostionHolder;

    //能量位置引导物
    private List<PowerPositionHolder> powerPositionHolders = new List<PowerPositionHolder>();
    
    //手上的能量
    private List<EnergyData> handPowers = new List<EnergyData>();
    
    //手上的能量的预览副本
    private List<EnergyDataPreview> handPowersPreview = new List<EnergyDataPreview>();

    //超量显示的能量预览数据
    private List<EnergyDataPreview> handPowersPreviewOverNum = new List<EnergyDataPreview>();

    /// <summary>
    /// Hand size cap: Create refuses a real energy at this count, and CreatePreview sends further
    /// previews to the overflow list. The "0" key selects slot 10, the last slot under this cap.
    /// </summary>
    private int powerCountLimit = 10;

    /// <summary>
    /// Filled by the loadPower event and emptied on playerTurnInit, so it holds the PowerData
    /// loaded during the current player turn.
    /// </summary>
    private List<PowerData> turnUsedPowerDatas = new List<PowerData>();

    /// <summary>
    /// Pool of PowerController instances passed to CreateResourcesByLowUse in Create.
    /// </summary>
    private List<PowerController> powersCache = new List<PowerController>();


    /// <summary>
    /// Pulls the draw counts from Define and empties the hand. The holder prefab is loaded only
    /// while powerPostionHolder is null, and its children are collected in order, so holder i is
    /// slot i for RefreshPowerPosition. Every call adds the event and input subscriptions again,
    /// and RemoveListener removes each of them.
    /// </summary>
    public void Init()
    {
        powerInitNum = Define.defineValue.powerInitNum;
        powerNumEveryTurn = Define.defineValue.powerNumEveryTurn;
        handPowers.Clear();

        if (powerPostionHolder == null)
        {
            powerPostionHolder = Singleton<ResourcesManager>.Instance().LoadResNoCache<GameObject>(FilePath.powerPostionHolder);
            powerPostionHolder.transform.SetParent(Singleton<UIManager>.Instance().GetLayerFather(UI_Layer.Middle), false);
            for (int i = 0; i < powerPostionHolder.transform.childCount; i++)
            {
                var comp = powerPostionHolder.transform.GetChild(i).GetComponent<PowerPositionHolder>();
                // Drops any leftover one-shot callback, so the holder's OnRefresh has nothing to
                // invoke until a new one is set.
                comp.onEnable = null;
                powerPositionHolders.Add(comp);
            }
        }
        
        // Real energy controllers are parented here, and their child order is what
        // RefreshPowerPosition maps onto the slots.
        powerRoot = Singleton<UIManager>.Instance().powerRoot;

        
        //监听手牌事件
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnInit, ClearTurnUsedPowerDatas);
        Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.loadPower, AddToTurnUsedPowerDatas);
        
        //快速输入
        for (int i = 0; i <= 9; i++)
        {
            // Binds the actions named "0" to "9"; OnActionTriggered turns the name into a 1-based
            // slot.
            Singleton<UIManager>.Instance().input.actions[i.ToString()].performed += OnActionTriggered;
        }
        Singleton<UIManager>.Instance().input.actions["SelectLastPower"].performed += OnSelectLastPowerActionTriggered;
        
        // Scrolling moves the dragged energy one step left (up) or right (down) and wraps at the
        // ends.
        Singleton<UIManager>.Instance().input.actions["MouseRollUp"].performed += OnScrollSelectPowerUp;
        Singleton<UIManager>.Instance().input.actions["MouseRollDown"].performed += OnScrollSelectPowerDown;

        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, OnPreviewStart);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEnd, OnPreviewEnd);
        
        // A resolution change rebinds the controllers to their slot holders.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.changedResolution, RefreshPowerPosition);
    }

    /// <summary>
    /// Clears both decks first so repeated calls don't stack entries. It then adds one entry per
    /// weight listed in the current player ship data and shuffles each deck in place once.
    /// </summary>
    public void InitCore()
    {
        powerCore.ClearWeight();
        powerColorCore.ClearWeight();
        foreach (var powerWeight in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
        {
            powerCore.InitAddWeight(powerWeight.power);
        }

        foreach (var powerColorWeight in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights)
        {
            powerColorCore.InitAddWeight(powerColorWeight.powerColor);
        }
        
        
        
        //shuffle
        powerCore.RanmdomOrder(ref powerCore.powerWeights);
        powerColorCore.RanmdomOrder(ref powerColorCore.powerColorWeights);
    }

    public void ClearCore()
    {
        powerCore.ClearWeight();
        powerColorCore.ClearWeight();
    }

    /// <summary>
    /// Removes every subscription Init adds. Run it before Init runs again, or the input handlers
    /// get attached a second time.
    /// </summary>
    public void RemoveListener()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnInit, ClearTurnUsedPowerDatas);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.loadPower, AddToTurnUsedPowerDatas);
        //快速输入
        
        for (int i = 0; i <= 9; i++)
        {
            Singleton<UIManager>.Instance().input.actions[i.ToString()].performed -= OnActionTriggered;
        }
        Singleton<UIManager>.Instance().input.actions["SelectLastPower"].performed -= OnSelectLastPowerActionTriggered;

        Singleton<UIManager>.Instance().input.actions["MouseRollUp"].performed -= OnScrollSelectPowerUp;
        Singleton<UIManager>.Instance().input.actions["MouseRollDown"].performed -= OnScrollSelectPowerDown;

        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, OnPreviewStart);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEnd, OnPreviewEnd);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.changedResolution, RefreshPowerPosition);
    }

    #region 预览相关

    //开始预览引导转轮
    private void OnPreviewStart(ShipUnitController preview)
    {
        //复制一份能量池的预览副本
        handPowersPreview.Clear();
        // Rebuilds the preview from the real hand with number and color shown. Each entry keeps a
        // link to its EnergyData so GetPreviewByEnergyData can find it; preview-only draws added
        // later have no link.
        handPowersPreviewOverNum.Clear();
        for (int i = 0; i < handPowers.Count; i++)
        {
            CreateToHandPowersPreview(true, true, handPowers[i], handPowers[i].power, handPowers[i].powerColor);
        }

        // Starts a fresh record of the number weights removed during this preview; OnPreviewEnd
        // appends them back.
        powerCore.powerWeightsRemovePreview.Clear();
    }

    /// <summary>
    /// Appends to the in-hand preview list. energyData is null for previewed draws that have no
    /// real energy behind them.
    /// </summary>
    private EnergyDataPreview CreateToHandPowersPreview(bool showPower, bool showPowerColor, EnergyData energyData, int power, PowerColor powerColor)
    {
        var energyDataPreview = new EnergyDataPreview(showPower, showPowerColor, energyData, power, powerColor);
        handPowersPreview.Add(energyDataPreview);
        return energyDataPreview;
    }

    /// <summary>
    /// Same as above, but for entries past the hand cap.
    /// </summary>
    private EnergyDataPreview CreateToHandPowersOverNumPreview(bool showPower, bool showPowerColor, EnergyData energyData, int power, PowerColor powerColor)
    {
        var energyDataPreview = new EnergyDataPreview(showPower, showPowerColor, energyData, power, powerColor);
        handPowersPreviewOverNum.Add(energyDataPreview);
        return energyDataPreview;
    }


    //结束预览还原转轮
    private void OnPreviewEnd()
    {
        // Weights recorded in the RemovePreview lists are appended back to the end of their deck
        // and the records are cleared, so the deck regains them even though their positions may
        // differ.
        if (powerCore.powerWeightsRemovePreview.Count > 0)
        {
            foreach (var item in powerCore.powerWeightsRemovePreview)
            {
                powerCore.powerWeights.Add(item);
            }

            powerCore.powerWeightsRemovePreview.Clear();
        }
        
        if (powerColorCore.powerColorWeightsRemovePreview.Count > 0)
        {
            foreach (var item in powerColorCore.powerColorWeightsRemovePreview)
            {
                powerColorCore.powerColorWeights.Add(item);
            }

            powerColorCore.powerColorWeightsRemovePreview.Clear();
        }
    }

    #endregion

    

    #region powerCore相关

    //从PowerCore获取数字
    public int GetPowerNumByPowerCore()
    {
        // Works as a deck with a discard pile: it draws from the front of powerWeights and moves
        // that entry to powerWeightsCD. When the deck is empty, the discard is shuffled and
        // becomes the deck. For example, deck [3,5] gives 3 and then 5 and leaves the discard as
        // [3,5]; the third draw shuffles those back in and takes the first. It returns 1 only when
        // both lists are empty.
        PowerWeight getWeight = null;
        if (powerCore.powerWeights.Count == 0)
        {
            Utils.UtilsClass.ShuffleListPowerSystem(powerCore.powerWeightsCD);
            //放回
            foreach (var item in powerCore.powerWeightsCD)
            {
                powerCore.powerWeights.Add(item);
            }
            powerCore.powerWeightsCD.Clear();
        }

        if (powerCore.powerWeights.Count > 0)
        {
            getWeight = powerCore.powerWeights[0];
            powerCore.powerWeights.RemoveAt(0);
            powerCore.powerWeightsCD.Add(getWeight);
            return getWeight.power;
        }
        else
        {
            return 1;
        }
    }

    //从PowerColorCore获取颜色
    public PowerColor GetPowerColorByPowerCore()
    {
        // Same deck and discard cycle for colors; returns White when both lists are empty.
        PowerColorWeight getWeight = null;
        if (powerColorCore.powerColorWeights.Count == 0)
        {
            Utils.UtilsClass.ShuffleListPowerSystem(powerColorCore.powerColorWeightsCD);
            //放回
            foreach (var item in powerColorCore.powerColorWeightsCD)
            {
                powerColorCore.powerColorWeights.Add(item);
            }
            powerColorCore.powerColorWeightsCD.Clear();
        }

        if (powerColorCore.powerColorWeights.Count > 0)
        {
            getWeight = powerColorCore.powerColorWeights[0];
            powerColorCore.powerColorWeights.RemoveAt(0);
            powerColorCore.powerColorWeightsCD.Add(getWeight);
            return getWeight.powerColor;
        }
        else
        {
            return PowerColor.White;
        }
    }

    #endregion


    //召唤能量
    public List<EnergyData> CreatePowers(int count)
    {
        // Draws count energies from the cores without a refresh per item, then refreshes positions
        // once at the end. Draws past the hand cap return null and are left out, so the list can
        // be shorter than count.
        List<EnergyData> res = new List<EnergyData>();
        for (int i = 0; i < count; i++)
        {
            var powerController = CreatePower(false);
            if (powerController != null)
            {
                res.Add(powerController);
            }
        }
                
        RefreshPowerPosition();

        return res;
        
    }
    
    //召唤预览能量
    public List<EnergyDataPreview> CreatePowersPreview(int count)
    {
        // Adds count previews with number and color hidden. Those past the cap go to the overflow
        // list and return null, so they are missing from the result.
        List<EnergyDataPreview> res = new List<EnergyDataPreview>();
        for (int i = 0; i < count; i++)
        {
            var powerController = CreatePowerPreview(false, false);
            if (powerController != null)
            {
                res.Add(powerController);
            }
        }
        return res;
    }

    /// <summary>
    /// The first-turn and per-turn draws use powerInitNum and powerNumEveryTurn, which Init sets
    /// from Define. Draws past the hand cap are dropped, and positions refresh once after the loop.
    /// </summary>
    public void CreatePowerFirstTurn()
    {
        for (int i = 0; i < powerInitNum; i++)
        {
            CreatePower(false);
        }
    
        RefreshPowerPosition();
    }

    public void CreatePowerEveryTurn()
    {
        for (int i = 0; i < powerNumEveryTurn; i++)
        {
            CreatePower(false);
        }
    
        RefreshPowerPosition();
    }

    /// <summary>
    /// Fixed number, with the color drawn from the color deck.
    /// </summary>
    public EnergyData CreatePower(int power, bool refresh = true)
    {
        return CreatePower(power, GetPowerColorByPowerCore(), refresh);
    }
    
    /// <summary>
    /// Shows the number but not the color; the color stays at the default White.
    /// </summary>
    public EnergyDataPreview CreatePowerPreview(int power, bool refresh = true)
    {
        return CreatePowerPreview(true, false, power);
    }

    public EnergyData CreatePower(bool refresh = true)
    {
        // Arguments evaluate left to right, so the number deck is drawn before the color deck.
        // fromCore makes Create start the energy at the battle core.
        return CreatePower(GetPowerNumByPowerCore(), GetPowerColorByPowerCore(), refresh, true);
    }
    
    public EnergyDataPreview CreatePowerPreview()
    {
        return CreatePowerPreview(false, false);
    }

    public EnergyData CreatePower(int power, PowerColor powerColor, bool refresh = true, bool fromCore = false)
    {
        // createPower and then createdPower fire, and only when the hand had room.
        var res = Create(power, powerColor, refresh, fromCore);
        if (res != null)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.createPower, res);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.createdPower, res);
        }

        return res;
    }

    public EnergyDataPreview CreatePowerPreview(bool showPower, bool showPowerColor, int power = 1, PowerColor powerColor = PowerColor.White)
    {
        // Preview events fire only for entries that fit in the hand; overflow entries raise none.
        var res = CreatePreview(showPower, showPowerColor, power, powerColor);
        if (res != null)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.createPowerPreview, res);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.createdPowerPreview, res);
        }
        
        return res;
    }

    //创建新的能量
    //创建会排序
    public EnergyData Create(int power, PowerColor powerColor, bool refresh = true, bool fromCore = false)
    {
        // Hand full: nothing is created, and CreatePower raises no events.
        if (handPowers.Count >= powerCountLimit)
        {
            return null;
        }
        
        //从Pool里获取
        var energyController = Utils.UtilsClass.CreateResourcesByLowUse(powersCache, coreToPos, FilePath.powerResources);
        energyController.Clear();
        energyController.gameObject.SetActive(true);
        
        energyController.transform.SetParent(powerRoot, false);
        energyController.transform.localScale = energyController.initScale;

        if (fromCore)
        {
            // The core transforms are looked up on the first fromCore draw and cached in fields
            // for later draws.
            if (coreOriginTransform == null)
            {
                coreOriginTransform = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel).transform.Find("BattleCore");
            }

            if (coreToPos == null)
            {
                coreToPos = coreOriginTransform.Find("ToPos");
            }
            
            // Starts one unit above the core with local z set to 0, and InitController receives
            // coreToPos as its target position.
            energyController.transform.position = coreOriginTransform.position + Vector3.up;
            energyController.transform.localPosition = new Vector3(energyController.transform.localPosition.x, energyController.transform.localPosition.y, 0);
            energyController.InitController(new EnergyData(power, powerColor), coreToPos.transform.position);
        }
        else
        {
            energyController.InitController(new EnergyData(power, powerColor));
        }
        
        
        // The hand tracks the EnergyData, not the controller. Order of addition is hand order, so
        // index 0 is the leftmost.
        handPowers.Add(energyController.energyData);
        
        
        // When the controller is used, its data leaves handPowers through RemoveFromHandPowers.
        energyController.onUsed += RemoveFromHandPowers;


        // Batch callers pass false and refresh once after their loop.
        if (refresh)
        {
            RefreshPowerPosition();
        }

        return energyController.energyData;
    }

    //创建新的能量预览
    //创建会排序
    public EnergyDataPreview CreatePreview(bool showPower, bool showPowerColor, int power, PowerColor powerColor)
    {
        // 手牌数量计算，在拖拽中的能量控制器算到实际手牌中，所以不显示在手牌预览中
        if (handPowersPreview.Count >= powerCountLimit + (PowerController.draggingPowerController ? 1 : 0))
        {
            // 超过上限的，显示溢出符号
            CreateToHandPowersOverNumPreview(showPower, showPowerColor, null, power, powerColor);
            // Overflow entries are only recorded; no entry is returned.
            return null;
        }

        // Example: with a cap of 10 and a power being dragged, the first 11 entries land here and
        // the 12th overflows.
        return CreateToHandPowersPreview(showPower, showPowerColor, null, power, powerColor);
    }

    /// <summary>
    /// Matches by reference; preview-only entries with a null link never match a real energy.
    /// </summary>
    public EnergyDataPreview GetPreviewByEnergyData(EnergyData energyData)
    {
        foreach (var item in handPowersPreview)
        {
            if (item.energyData == energyData)
            {
                return item;
            }
        }

        return null;
    }

    //刷新手牌位置
    //手牌会排序
    public void RefreshPowerPosition()
    {
        //先全部更新位置，再更新显示，防止显示状态
        for (int i = 0; i < powerPositionHolders.Count; i++)
        {
            // Child i of powerRoot binds to holder i, and holders with no matching child are
            // hidden. Children beyond the holder count get no holder.
            if (i < powerRoot.childCount)
            {
                powerRoot.GetChild(i).GetComponent<PowerController>().SetHolder(powerPositionHolders[i]);
                powerPositionHolders[i].gameObject.SetActive(true);
            }
            else
            {
                powerPositionHolders[i].gameObject.SetActive(false);
            }
        }

        // Several calls in one frame start only one coroutine; Refresh resets the flag when it
        // finishes.
        if (!refreshing)
        {
            refreshing = true;
            Singleton<MonoManager>.Instance().StartCoroutine(Refresh());
        } 
    }

    private bool refreshing = false;
    
    public IEnumerator Refresh()
    {
        // Deferred past the current frame's RefreshPowerPosition calls. Each holder then fires and
        // drops its one-shot callback, and the rightmost energy gets UI selection.
        yield return StaticTool.waitForEndOfFrame;
        for (int i = 0; i < powerPositionHolders.Count; i++)
        {
            powerPositionHolders[i].OnRefresh();
        }

        refreshing = false;

        Singleton<UIControllerManager>.Instance().SelectRightestEnergy();
    }

    /// <summary>
    /// Removes by reference; data not in the hand is ignored.
    /// </summary>
    public void RemoveFromHandPowers(EnergyData energyData)
    {
        if (handPowers.Contains(energyData))
        {
            handPowers.Remove(energyData);
        }
    }

    /// <summary>
    /// Returns the live list, not a copy, so callers that change it change the hand.
    /// </summary>
    public List<EnergyData> GetHandPowers()
    {
        return handPowers;
    }
    
    public List<EnergyDataPreview> GetHandPowersPreview()
    {
        return handPowersPreview;
    }
    
    public List<EnergyDataPreview> GetHandPowersPreviewOverNum()
    {
        return handPowersPreviewOverNum;
    }

    public int GetHandPowersNum()
    {
        return handPowers.Count;
    }
    
    /// <summary>
    /// Leaves out the dragged energy's preview; for example, 5 entries with one being dragged gives
    /// 4. With no drag, or no linked preview, it returns the full count.
    /// </summary>
    public int GetHandPowersNumPreview()
    {
        if (PowerController.draggingPowerController != null)
        {
            var preview = GetPreviewByEnergyData(PowerController.draggingPowerController.energyData);
            if (preview != null && handPowersPreview.Contains(preview))
            {
                return handPowersPreview.Count - 1;
            }
        }

        return handPowersPreview.Count;
    }

    public int GetHandPowersNumByColor(PowerColor color)
    {
        int res = 0;
        foreach (var item in handPowers)
        {
            if (item.powerColor == color)
            {
                res++;
            }
        }

        return res;
    }
    
    /// <summary>
    /// Counts only entries whose color is shown, so hidden-color draws never count.
    /// </summary>
    public int GetHandPowersNumByColorPreview(PowerColor color)
    {
        int res = 0;
        foreach (var item in handPowersPreview)
        {
            if (item.showPowerColor && item.powerColor == color)
            {
                res++;
            }
        }

        return res;
    }

    //彻底销毁和清理能量
    public void ClearPower()
    {
        // Each controller is detached from powerRoot before the refresh at the end, so powerRoot's
        // child count no longer includes it.
        foreach (var item in handPowers)
        {
            //销毁能量
            if (item.powerController != null)
            {
                item.powerController.gameObject.transform.SetParent(null);
                item.powerController.Clear();
            }
        }

        // Holders lose pending callbacks and are hidden; the final refresh shows again any that
        // still have a child.
        foreach (var item in powerPositionHolders)
        {
            item.onEnable = null;
            item.gameObject.SetActive(false);
        }
        
        handPowers.Clear();
        
        RefreshPowerPosition();
    }

    //获取手牌中数字最大并且颜色较低的能量
    //颜色等级黑白红橙黄绿蓝紫，黑<...<紫
    public EnergyData GetGreatestHandPowerLowerColor()
    {
        // The highest number wins. On a tie, the smaller PowerColor enum value wins, and among
        // fully equal items the first is kept. Returns null for an empty hand.
        EnergyData pc = null;
        foreach (var item in handPowers)
        {
            if (pc == null)
            {
                pc = item;
            }
            else
            {
                if (pc.power < item.power)
                {
                    pc = item;
                }
                else if (pc.power == item.power)
                {
                    //颜色判断
                    if (pc.powerColor > item.powerColor)
                    {
                        pc = item;
                    }
                }
            }
        }

        return pc;
    }

    //销毁手牌
    public void DestroyHandPowers()
    {
        //统一销毁能量
        RefreshPowerPosition();
        // Each destroyed item raises destroyPowerCore. The list is cleared once after the loop
        // rather than per item, so the foreach never changes the list it walks.
        foreach (var item in handPowers)
        {
            if (item != null && item.powerController != null)
            {
                item.powerController.DestroyEffect();
                Singleton<EventCenter>.Instance().EventTrigger(EventName.destroyPowerCore, item);
            }
        }

        handPowers.Clear();


    }

    //销毁手牌指定1个
    public void DestroyHandPower(EnergyData energyData)
    {
        // Only energies with a live controller are destroyed and removed; others stay in
        // handPowers.
        if (energyData != null && energyData.powerController != null)
        {
            RefreshPowerPosition();
            energyData.powerController.DestroyEffect();
            RemoveFromHandPowers(energyData);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.destroyPowerCore, energyData);
     
        }
    }

    /// <summary>
    /// Removes the preview if it is present, and raises destroyPowerCorePreview even when it was
    /// not in the list.
    /// </summary>
    public void DestroyHandPowerPreview(EnergyDataPreview energyData)
    {
        if (energyData == null)
        {
            return;
        }
        
        if (handPowersPreview.Contains(energyData))
        {
            handPowersPreview.Remove(energyData);
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.destroyPowerCorePreview, energyData);
    }

    public void AddToTurnUsedPowerDatas(PowerData powerData)
    {
        turnUsedPowerDatas.Add(powerData);
    }

    private void ClearTurnUsedPowerDatas()
    {
        turnUsedPowerDatas.Clear();
    }

    public EnergyData GetLeftestHandPowerEnergyData()
    {
        // Index 0 is the leftmost slot; returns null when the hand is empty.
        if (handPowers.Count == 0)
        {
            return null;
        }

        return handPowers[0];
    }
    
    public EnergyDataPreview GetLeftestHandPowerEnergyDataPreview()
    {
        if (handPowersPreview.Count == 0)
        {
            return null;
        }

        return handPowersPreview[0];
    }
    
    public EnergyData GetRightestHandPowerEnergyData()
    {
        // The last index is the rightmost slot; returns null when the hand is empty.
        if (handPowers.Count == 0)
        {
            return null;
        }

        return handPowers[handPowers.Count - 1];
    }
    
    public EnergyDataPreview GetRightestHandPowerEnergyDataPreview()
    {
        if (handPowersPreview.Count == 0)
        {
            return null;
        }

        return handPowersPreview[handPowersPreview.Count - 1];
    }

    public int GetGreatestPower()
    {
        // Returns 0 for an empty hand.
        var res = 0;
        foreach (var item in handPowers)
        {
            if (item.power > res)
            {
                res = item.power;
            }
        }

        return res;
    }
    
    public int GetGreatestPowerPreview()
    {
        var res = 0;
        foreach (var item in handPowersPreview)
        {
            // Entries with a hidden number are skipped, so a preview made only of unknown draws
            // gives 0.
            if (item.showPower && item.power > res)
            {
                res = item.power;
            }
        }

        return res;
    }

    public List<EnergyData> GetColorPowerController(PowerColor powerColor)
    {
        var res = new List<EnergyData>();

        foreach (var item in handPowers)
        {
            if (item.powerColor == powerColor)
            {
                res.Add(item);
            }
        }

        return res;
    }

    public List<EnergyDataPreview> GetColorPowerControllerPreview(PowerColor powerColor)
    {
        var res = new List<EnergyDataPreview>();

        foreach (var item in handPowersPreview)
        {
            // Keeps entries of this color that have their color shown, except the one linked to
            // the dragged controller. Entries with no linked data are always kept.
            if (item.powerColor == powerColor && item.showPowerColor)
            {
                if (item.energyData != null)
                {
                    if (PowerController.draggingPowerController != item.energyData.powerController)
                    {
                        res.Add(item);
                    }
                }
                else
                {
                    res.Add(item);
                }
            }
        }

        return res;
    }

    #region 快速输入

    private void OnTriggerdIndex(int index)
    {
        // An active exchange preview is ended and cleared before the selection changes.
        if (Singleton<PreviewManager>.Instance().isExchanging)
        {
            // 取消停留在预览中的状态
            ((Singleton<PreviewManager>.Instance().startCell.shipUnitController.shipController as PlayerExchangeShipController)).TeleportPreviewOver();
            ((Singleton<PreviewManager>.Instance().startCell.shipUnitController.shipController as PlayerExchangeShipController)).TeleportClear();
        }
        
        // Number keys do nothing unless quickSelectSort is on.
        if (Define.systemValue.quickSelectSort)
        {
            // index is 1-based and clamped to the hand size; for example, key 7 with three
            // energies selects the third.
            if (index > handPowers.Count)
            {
                index = handPowers.Count;
            }
            
            if (handPowers.Count >= 1)
            {
                var controller = handPowers.ElementAtOrDefault(index - 1);
                // A target that isn't interactable falls through to the cancel step below.
                if (controller != null && controller.powerController != null && controller.powerController.buttonExtension.IsInteractable())
                {
                    //正在拖拽中
                    if (PowerController.draggingPowerController)
                    {
                        // 如果正在拖拽中的是这个，切换到别的，那么直接放回去
                        if (!(PowerController.draggingPowerController == controller.powerController))
                        {
                            PowerController.draggingPowerController.ReterToHolder();
                            PowerController.draggingPowerController = null;
                        }
                    }

                    // If the target is already being dragged, OnBeginDrag is called on it again.
                    controller.powerController.OnBeginDrag();
                    Singleton<UIControllerManager>.Instance().SelectShipUnitLoadable(controller);
                    return;
                }
            }
            //取消选中
            if (PowerController.draggingPowerController)
            {
                // Cancel: there is no valid target, so any current drag goes back to its holder.
                PowerController.draggingPowerController.ReterToHolder();
                PowerController.draggingPowerController = null;
            }
        }
    }

    private void OnActionTriggered(InputAction.CallbackContext callbackContext)
    {
        switch (callbackContext.action.name)
        {
            case "1":
                //选择1号
                OnTriggerdIndex(1);
                break;
            case "2":
                OnTriggerdIndex(2);
                break;
            case "3":
                OnTriggerdIndex(3);
                break;
            case "4":
                OnTriggerdIndex(4);
                break;
            case "5":
                OnTriggerdIndex(5);
                break;
            case "6":
                OnTriggerdIndex(6);
                break;
            case "7":
                OnTriggerdIndex(7);
                break;
            case "8":
                OnTriggerdIndex(8);
                break;
            case "9":
                OnTriggerdIndex(9);
                break;
            case "0":
                // Key "0" maps to slot 10, the last slot under the hand cap.
                OnTriggerdIndex(10);
                break;
        }
    }

    private void OnSelectLastPowerActionTriggered(InputAction.CallbackContext callbackContext)
    {
        // Selects the rightmost energy.
        OnTriggerdIndex(handPowers.Count);
    }

    private void OnScrollSelectPowerUp(InputAction.CallbackContext callbackContext)
    {
        //往左滑动选择手牌
        int index = -1;
        if (handPowers.Count == 0)
        {
            return;
        }
        
        if (Singleton<PreviewManager>.Instance().isExchanging)
        {
            // 取消停留在预览中的状态
            ((Singleton<PreviewManager>.Instance().startCell.shipUnitController.shipController as PlayerExchangeShipController)).TeleportPreviewOver();
            ((Singleton<PreviewManager>.Instance().startCell.shipUnitController.shipController as PlayerExchangeShipController)).TeleportClear();
        }
        
        // With no drag, scrolling up starts dragging the leftmost energy.
        if (PowerController.draggingPowerController == null)
        {
            //没有在拖拽，那么选择最左边的一个
            handPowers[0].powerController.OnBeginDrag();
        }
        else
        {
            if (handPowers.Count == 1)
            {
                return;
            }
                
            // Moves one step left and wraps; with four energies and index 0 dragged, the result is
            // 3. If the dragged data isn't in the hand, IndexOf gives -1 and the wrap also lands
            // on the last.
            index = handPowers.IndexOf(PowerController.draggingPowerController.energyData);
            index--;
            if (index < 0)
            {
                index = handPowers.Count - 1;
            }
            
            // The current drag returns to its holder and is cleared before the new one starts.
            PowerController.draggingPowerController.ReterToHolder();
            PowerController.draggingPowerController = null;
            
            handPowers[index].powerController.OnBeginDrag();
        }
    }
    
    private void OnScrollSelectPowerDown(InputAction.CallbackContext callbackContext)
    {
        //往右滑动选择手牌
        int index = -1;
        if (handPowers.Count == 0)
        {
            return;
        }
        
        if (Singleton<PreviewManager>.Instance().isExchanging)
        {
            // 取消停留在预览中的状态
            ((Singleton<PreviewManager>.Instance().startCell.shipUnitController.shipController as PlayerExchangeShipController)).TeleportPreviewOver();
            ((Singleton<PreviewManager>.Instance().startCell.shipUnitController.shipController as PlayerExchangeShipController)).TeleportClear();
        }
        
        // With no drag, scrolling down picks the rightmost energy.
        if (PowerController.draggingPowerController == null)
        {
            //没有在拖拽，那么选择最右边的一个
            handPowers[handPowers.Count - 1].powerController.OnBeginDrag();
        }
        else
        {
            if (handPowers.Count == 1)
            {
                return;
            }
                
            // Moves one step right and wraps to 0 past the end. A dragged energy not in the hand
            // gives -1, so the first is chosen.
            index = handPowers.IndexOf(PowerController.draggingPowerController.energyData);
            index++;
            if (index >= handPowers.Count)
            {
                index = 0;
            }
            
            PowerController.draggingPowerController.ReterToHolder();
            PowerController.draggingPowerController = null;
            
            handPowers[index].powerController.OnBeginDrag();
        }
    }

    #endregion


    /// <summary>
    /// Looked up in Create on the first fromCore draw and reused afterwards.
    /// </summary>
    private Transform coreOriginTransform;

    private Transform coreToPos;

    /// <summary>
    /// Set in Init from UIManager; RefreshPowerPosition maps its children to slots by child index.
    /// </summary>
    private RectTransform powerRoot;
}
