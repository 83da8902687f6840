/*
 * Holds the state of one run: star coins, phase progress, bounty and battle events, and the pools
 * from which enemies, encounter events, ship units, treasures and talents are drawn. Init builds
 * these in a fixed order and ends by setting inited, and ClearListener removes the event
 * subscriptions that Init adds. Unit, treasure and talent pools are each kept twice, once as data
 * rows for play and once as parallel ID lists that LitJson serializes. JsonInit rebuilds the row
 * lists from the IDs after loading. Listeners on addTreasure and addItem drop acquired items from
 * the pools while the global removal switch is on.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using Utils;
using Lean.Localization;
using LitJson;
using LitJson.Extensions;

public class WantedProcess
{
    /// <summary>
    /// Serialized backing value; starCoin itself is JsonIgnored, so the clamp applies only to
    /// writes through the property.
    /// </summary>
    public int _starCoin;
    
    [JsonIgnore]
    public int starCoin
    {
        get => _starCoin;
        // Clamps only the upper end at coinLimit; a negative value is stored as given, which
        // happens when CostCoin spends on credit.
        set
        {
            if (value > Define.defineValue.coinLimit)
            {
                _starCoin = Define.defineValue.coinLimit;
                return;
            }
            _starCoin = value;
        }
    }
    
    public WantedPhases wantedPhases;
    
    public Wanted currentWanted;
    
    /// <summary>
    /// Maps an enemy ID, stored as a string, to the battle event attached to that enemy; filled by
    /// InitBattleEvents.
    /// </summary>
    public Dictionary<string, int> battleEventIDs = new Dictionary<string, int>();
    
    public List<BountyEventProcess> bountyEvents = new List<BountyEventProcess>();
    
    public int currentBountyEvents = -1;
    
    public int currentDays;
    
    public List<int> enemyPool = new List<int>();
    
    public List<int> eventPool = new List<int>();
    
    /// <summary>
    /// Mirrors shipUnitPool by ID and holds duplicates, because InitShipUnitPool adds several
    /// copies of one unit.
    /// </summary>
    public List<int> _shipUnitPool = new List<int>();
    
    [JsonIgnore]
    public List<DataShipUnit> shipUnitPool = new List<DataShipUnit>();
    
    /// <summary>
    /// Parallel to treasurePool in the same order; RemoveAtTreasurePool depends on that order.
    /// </summary>
    public List<int> _treasurePool = new List<int>();
    
    [JsonIgnore]
    public List<DataTreasure> treasurePool = new List<DataTreasure>();
    
    public List<int> _talentPool = new List<int>();
    
    [JsonIgnore]
    public List<DataTalent> talentPool = new List<DataTalent>();
    
    public List<int> bgs = new List<int>();
    
    public ProcessAdvance processAdvance;
    
    public ProcessStatistics processStatistics;
    
    public WantedProcessStatus processStatus;

    public bool saveToHistory = true;
    
    public bool bossSuccessive;
    
    public bool onBossSuccessive;

    /// <summary>
    /// Optional hook that InitBattleEvents calls with the big-phase-to-enemies map before it picks
    /// groups, so a handler can edit the lists in place.
    /// </summary>
    [JsonIgnore]
    public Action<Dictionary<int, List<int>>> setBattleEventAction;
    
    public bool inited;

    /// <summary>
    /// Appends the row for each saved ID to the JsonIgnored row lists and skips IDs that no longer
    /// resolve. It does not clear first, so it expects those lists to be empty, as they are on a
    /// freshly deserialized object.
    /// </summary>
    public void JsonInit()
    {
        DataTreasureManager dataTreasureManager = DataTreasureManager.Instance();
        foreach (int id in _treasurePool)
        {
            DataTreasure dataTreasure = dataTreasureManager.GetDataByID(id);
            if (dataTreasure != null)
            {
                treasurePool.Add(dataTreasure);
            }
        }

        DataShipUnitManager dataShipUnitManager = DataShipUnitManager.Instance();
        foreach (int id in _shipUnitPool)
        {
            DataShipUnit dataShipUnit = dataShipUnitManager.GetDataByID(id);
            if (dataShipUnit != null)
            {
                shipUnitPool.Add(dataShipUnit);
            }
        }

        DataTalentManager dataTalentManager = DataTalentManager.Instance();
        foreach (int id in _talentPool)
        {
            DataTalent dataTalent = dataTalentManager.GetDataByID(id);
            if (dataTalent != null)
            {
                talentPool.Add(dataTalent);
            }
        }
    }

    public WantedProcess()
    {
        
    }

    /// <summary>
    /// Order matters. It restores the pilot's stored seed when that seed is nonzero, clears the
    /// event value stores, creates the bounty events, sets 12 coins, subscribes listeners and
    /// initializes talents. It then fills the event, unit and treasure pools before firing
    /// processInited and processInitedAfter, so handlers of those events can see and change the
    /// pools. After that it reseeds and draws the enemies.
    /// </summary>
    public void Init(ProcessAdvance processAdvance, WantedPhases wantedPhases)
    {
        SaveDataShip currentSaveData = Singleton<SaveManager>.Instance().GetCurrentSaveShipData();
        if (currentSaveData != null && currentSaveData.currentPilot != null && currentSaveData.currentPilot.seed != 0) {
            Singleton<SaveManager>.Instance().CreateRandomSeed(Singleton<SaveManager>.Instance().GetCurrentSaveShipData().currentPilot.seed);
        }
        Define.defineValue.eventValues.Clear();
        Define.defineValue.eventListValues.Clear();
        Define.defineValue.eventValuesGlobal.Clear();
        Define.defineValue.eventListValuesGlobal.Clear();

        this.processAdvance = processAdvance;
        this.wantedPhases = wantedPhases;
        processStatistics = new ProcessStatistics();
        bountyEvents.Clear();
        foreach (int bEventID in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.dataShip.BountyEvents)
        {
            bountyEvents.Add(new BountyEventProcess(bEventID));
        }
        starCoin = 12;
        InitListener();
        Singleton<ShipDatasManager>.Instance().currentPilotData.InitTalent();

        InitEventPool();
        InitShipUnitPool();
        InitTreasurePool();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.processInited);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.processInitedAfter);

        // Reseeds after the inited handlers have run and before any enemy is drawn.
        Singleton<SaveManager>.Instance().CreateRandomSeedForce();
        InitEnemyPool();
        wantedPhases.InitEnemyIDs(enemyPool);
        // Battle events read enemyIDs, so they must come after InitEnemyIDs; they are only built
        // at a total level of 10 or more.
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV >= 10)
        {
            InitBattleEvents();
        }
        if (processAdvance.advance_hurtInStart)
        {
            // Starting damage is 8, capped so HP stays at least 1: with 5 HP, hurtVal becomes 4
            // and SetHP_Normal receives -4.
            int hurtVal = 8;
            if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP <= hurtVal)
            {
                hurtVal = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP - 1;
            }
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(-hurtVal);
        }
        inited = true;
    }

    /// <summary>
    /// Only positive gains pass. The amount is wrapped so that addCoinPre listeners can change it,
    /// and the final amount is applied and broadcast on addCoin.
    /// </summary>
    public void AddCoin(int num)
    {
        if (num > 0)
        {
            DynamicValue<int> dyNum = new DynamicValue<int>(num);
            Singleton<EventCenter>.Instance().EventTrigger<DynamicValue<int>>(EventName.addCoinPre, dyNum);
            starCoin = starCoin + dyNum.Value;
            Singleton<EventCenter>.Instance().EventTrigger<int>(EventName.addCoin, dyNum.Value);
        }
    }

    /// <summary>
    /// Passes the caller's own DynamicValue to the listeners, so the caller sees any change they
    /// make.
    /// </summary>
    public void AddCoin(DynamicValue<int> dyNum)
    {
        if (dyNum.Value > 0)
        {
            Singleton<EventCenter>.Instance().EventTrigger<DynamicValue<int>>(EventName.addCoinPre, dyNum);
            starCoin = starCoin + dyNum.Value;
            Singleton<EventCenter>.Instance().EventTrigger<int>(EventName.addCoin, dyNum.Value);
        }
    }

    /// <summary>
    /// Skips the coin events but still applies the coinLimit clamp through starCoin, then refreshes
    /// the banner if it is open.
    /// </summary>
    public void SetCoin(int coin)
    {
        starCoin = coin;
        BannerPanel bannerPnl = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        if (bannerPnl != null)
        {
            bannerPnl.RefreshCoin();
        }
    }
    
    /// <summary>
    /// Succeeds when the balance covers num or creditCard is set, in which case the balance may go
    /// negative. A num of 0 succeeds without an event, and a negative num fails.
    /// </summary>
    public bool CostCoin(int num)
    {
        if (num > 0)
        {
            if (starCoin - num >= 0 || Define.defineValue.creditCard)
            {
                starCoin = starCoin - num;
                Singleton<EventCenter>.Instance().EventTrigger<int>(EventName.costCoin, num);
                return true;
            }
        }
        else if (num == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// With a positive balance, spends all of it so costCoin fires; a balance of 0 or below is left
    /// unchanged.
    /// </summary>
    public void ClearCoin()
    {
        CostCoin(starCoin);
    }
    
    /// <summary>
    /// Adds enemies that are unlocked by total level, restricted to this ship when OnlyPro is
    /// non-empty, and not banned by any of the pilot's talents. It appends without clearing;
    /// ClearPool empties the list.
    /// </summary>
    private void InitEnemyPool()
    {
        int saveDataID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int saveTotalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();
        List<int> personalExBanList = new List<int>();
        foreach (TalentSkill talent in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
        {
            personalExBanList.AddRange(talent.dataTalent.BanEnemyList);
        }
        foreach (DataEnemyShip data in DataEnemyShipManager.Instance().GetDataListByInGame())
        {
            if (data.UnlockLV <= saveTotalLV)
            {
                if (data.OnlyPro.Length == 0 || (data.OnlyPro.Length != 0 && data.OnlyPro.Contains(saveDataID)))
                {
                    if (!personalExBanList.Contains(data.ID))
                    {
                        enemyPool.Add(data.ID);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Groups the drawn enemies of big phases 0 to 2 by big phase, skipping phase numbers of 1000
    /// and above. It then picks eventCount groups at random and, from each group, one random enemy
    /// that receives one battle event.
    /// </summary>
    private void InitBattleEvents()
    {
        int eventCount = UtilsClass.RandomRange(2, 4);
        Dictionary<int, List<int>> tempDic = new Dictionary<int, List<int>>();
        List<int> keyList = new List<int>();
        for (int i = 0; i < 3; ++i)
        {
            keyList.Add(i);
            tempDic.Add(i, new List<int>());
        }
        wantedPhases.PhaseIndexForeachAction((i, j) =>
        {
            if (wantedPhases.phases[i][j] < 1000)
            {
                tempDic[i].Add(wantedPhases.enemyIDs[i][j]);
            }
        });

        if (setBattleEventAction != null)
        {
            setBattleEventAction(tempDic);
        }
        keyList = UtilsClass.RandomValues(keyList, eventCount);
        int saveDataID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int saveTotalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();
        List<int> personalExBanList = new List<int>();
        foreach (TalentSkill talent in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
        {
            personalExBanList.AddRange(talent.dataTalent.BanEnemyList);
        }
        List<int> enemyIDs = wantedPhases.enemyIDs.ListListToList();
        foreach (int k in keyList)
        {
            // An enemy ID of 0 is treated as no enemy, and that group is skipped.
            int enemyID = tempDic[k].GetRandom();//随机敌人
            if (enemyID != 0)
            {
                List<DataBattleEvent> dataList = DataBattleEventManager.Instance().GetDataListByInGame();
                // Drops events not meant for this ship, events that ban this enemy or its index in
                // the flattened enemyIDs, and events already assigned, so no event is used twice.
                dataList.ListRemoveByAction((data) =>
                {
                    if (!data.Pros.Contains(saveDataID))
                    {
                        return true;
                    }
                    if (data.BanEnemyIDs.Contains(enemyID))
                    {
                        return true;
                    }
                    if (data.BanPhases.Contains(enemyIDs.IndexOf(enemyID)))
                    {
                        return true;
                    }
                    if (battleEventIDs.ContainsValue(data.ID))
                    {
                        return true;
                    }
                    return false;
                });
                DataBattleEvent b_event = dataList.GetRandom();
                if (b_event != null)
                {
                    battleEventIDs.Add(enemyID.ToString(), b_event.ID);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the list of encounter events available to this ship at the current total level,
    /// leaving out events that ban the current pilot.
    /// </summary>
    private void InitEventPool()
    {
        eventPool.Clear();
        int saveDataID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int saveTotalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();
        int curPilotID = Singleton<ShipDatasManager>.Instance().currentPilotData.pilot.ID;
        List<DataEncounterEvents> datas = DataEncounterEventsManager.Instance().GetDataListByInGame();
        foreach (DataEncounterEvents data in datas)
        {
            if (data.Pros.Contains(saveDataID) && data.UnlockLV <= saveTotalLV && !data.PilotBanList.Contains(curPilotID))
            {
                eventPool.Add(data.ID);
            }
        }
    }
    
    /// <summary>
    /// Starts from empty and keeps treasures for this ship and level with GainType 0 or 1 and AddIn
    /// 0; treasures with a nonzero AddIn enter later through AddAndRemoveTreasurePoolByPhase. A
    /// nonzero OnlyTalent requires the pilot to have that talent, and the break stops it being
    /// added twice.
    /// </summary>
    private void InitTreasurePool()
    {
        ClearTreasurePool();

        int saveDataID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int saveTotalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();
        PlayerPilotData pilotData = Singleton<ShipDatasManager>.Instance().currentPilotData;
        List<DataTreasure> data_list = DataTreasureManager.Instance().GetDataListByInGame();
        foreach (DataTreasure data in data_list)
        {
            if (data.Pros.Contains(saveDataID) && data.UnlockLV <= saveTotalLV)
            {
                if (data.GainType == 0 || data.GainType == 1)
                {
                    if (data.AddIn == 0)
                    {
                        if (data.OnlyTalent == 0)
                        {
                            AddTreasurePool(data);
                        }
                        else
                        {
                            foreach (Talent talent in pilotData.talents)
                            {
                                if (data.OnlyTalent == talent.id)
                                {
                                    AddTreasurePool(data);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Rejects an ID that is already pooled and logs an error, so each treasure appears at most
    /// once.
    /// </summary>
    public void AddTreasurePool(int id)
    {
        if (_treasurePool.Contains(id))
        {
            Debug.LogError("Repeat treasure pool : " + id);
            return;
        }
        treasurePool.Add(DataTreasureManager.Instance().GetDataByID(id));
        _treasurePool.Add(id);
    }
    
    public void AddTreasurePool(DataTreasure data)
    {
        if (treasurePool.Contains(data))
        {
            Debug.LogError("Repeat treasure pool : " + data.ID);
            return;
        }
        treasurePool.Add(data);
        _treasurePool.Add(data.ID);
    }
    
    /// <summary>
    /// Listener for addTreasure; it acts only while removeFromUnitAndTreasurePool is set.
    /// </summary>
    private void RemoveTreasurePool(ItemTreasure itemTreasure)
    {
        if (!Define.defineValue.removeFromUnitAndTreasurePool)
        {
            return;
        }
        treasurePool.Remove(itemTreasure.dataTreasure);
        _treasurePool.Remove(itemTreasure.dataTreasure.ID);
    }
    
    /// <summary>
    /// Removes the treasure regardless of the removal switch.
    /// </summary>
    public void RemoveTreasurePool(DataTreasure dataTreasure)
    {
        treasurePool.Remove(dataTreasure);
        _treasurePool.Remove(dataTreasure.ID);
    }

    public void RemoveAtTreasurePool(int index)
    {
        treasurePool.RemoveAt(index);
        _treasurePool.RemoveAt(index);
    }
    
    public void ClearTreasurePool()
    {
        treasurePool.Clear();
        _treasurePool.Clear();
    }

    /// <summary>
    /// Runs for big phase bigPhase (0 is skipped). It adds GainType 0 treasures whose AddIn equals
    /// that phase, then removes every treasure whose RemoveOut equals it, so a treasure matching
    /// both ends up removed.
    /// </summary>
    public void AddAndRemoveTreasurePoolByPhase(int bigPhase)
    {
        if (bigPhase == 0)
        {
            return;
        }
        int saveDataID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int saveTotalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();
        foreach (DataTreasure data in DataTreasureManager.Instance().GetDataListByAddIn(bigPhase))
        {
            if (data.InGame && data.Pros.Contains(saveDataID) && data.UnlockLV <= saveTotalLV)
            {
                if (data.GainType == 0)
                {
                    if (!treasurePool.Contains(data))
                    {
                        AddTreasurePool(data);
                    }
                }
            }
        }
        // Iterating backwards keeps the remaining indices valid as RemoveAt shifts later items.
        for (int i = treasurePool.Count - 1; i >= 0 ; i--)
        {
            if (treasurePool[i].RemoveOut == bigPhase)
            {
                RemoveAtTreasurePool(i);
            }
        }
    }
    
    /// <summary>
    /// Only level 1 units enter the pool, unlocked by the current save's lv rather than total
    /// level. The number of copies is 3 - Rare + CountOffset: Rare 1 with offset 0 gives 2 copies,
    /// and Rare 3 with offset 0 gives none.
    /// </summary>
    private void InitShipUnitPool()
    {
        ClearShipUnitPool();
        int saveDataID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int curLV = Singleton<SaveManager>.Instance().GetCurrentSaveShipData().lv;
        int count = 0;
        List<DataShipUnit> data_list = DataShipUnitManager.Instance().GetDataListByInGame();
        foreach (DataShipUnit data in data_list)
        {
            if (data.Lv == 1)
            {
                if (data.Pros.Contains(saveDataID) && data.UnlockLV <= curLV)
                {
                    if (data.GainType == 0 || data.GainType == 1)
                    {
                        count = 3 - data.Rare + data.CountOffset;
                        if (count > 0)
                        {
                            for (int time = 0; time < count; time++)
                            {
                                AddShipUnitPool(data);
                            }
                        }
                    }
                }
            }
        }
    }
    
    public void AddShipUnitPool(int id)
    {
        DataShipUnit data = DataShipUnitManager.Instance().GetDataByID(id);
        if (data != null)
        {
            shipUnitPool.Add(data);
            _shipUnitPool.Add(data.ID);
        }
    }
    
    public void AddShipUnitPool(DataShipUnit data)
    {
        shipUnitPool.Add(data);
        _shipUnitPool.Add(data.ID);
    }
    
    /// <summary>
    /// Removes a single copy from each list.
    /// </summary>
    public void RemoveShipUnitPool(DataShipUnit data)
    {
        shipUnitPool.Remove(data);
        _shipUnitPool.Remove(data.ID);
    }

    /// <summary>
    /// Removes every copy and returns how many were removed from the ID list.
    /// </summary>
    public int RemoveAllShipUnitPool(DataShipUnit data)
    {
        shipUnitPool.RemoveAll((temp) => {
            if (temp.ID == data.ID)
                return true;
            return false;
        });
        return _shipUnitPool.RemoveAll((temp) => {
            if (temp == data.ID)
                return true;
            return false;
        });
    }
    
    public void ClearShipUnitPool()
    {
        shipUnitPool.Clear();
        _shipUnitPool.Clear();
    }
    
    /// <summary>
    /// Builds only once per run, returning early when IDs are already pooled. A candidate must not
    /// ban or be banned by the pilot's starting talent, must fit this ship and level, and must be
    /// marked InProcess. No talent skill may equal it or ban it in either direction.
    /// </summary>
    public void InitTalentPool()
    {
        if (_talentPool.Count != 0)
        {
            return;
        }
        ClearTalentPool();
        PlayerPilotData pilotData = Singleton<ShipDatasManager>.Instance().currentPilotData;
        int saveDataID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int saveTotalLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();
        DataTalent initTalentData = DataTalentManager.Instance().GetDataByID(pilotData.dataPilot.Talent);
        foreach (DataTalent data in DataTalentManager.Instance().GetDataListByInGame())
        {
            if (!data.TalentBanList.Contains(pilotData.dataPilot.Talent) && !initTalentData.TalentBanList.Contains(data.ID) && data.Pros.Contains(saveDataID) && data.UnlockLV <= saveTotalLV && data.InProcess)
            {
                    bool flag = true;
                    foreach (TalentSkill talent in pilotData.talentSkills)
                    {
                        // A null skill slot blocks every candidate, so the pool stays empty while
                        // any slot is null.
                        if (talent == null)
                        {
                            flag = false;
                        }
                        else if (talent.dataTalent.ID == data.ID)
                        {
                            flag = false;
                        }
                        else if (talent.dataTalent.TalentBanList.Contains(data.ID))
                        {
                            flag = false;
                        }
                        else if (data.TalentBanList.Contains(talent.dataTalent.ID))
                        {
                            flag = false;
                        }
                    }
                    if (flag)
                    {
                        AddTalentPool(data);
                    }
            }
        }
    }
    
    /// <summary>
    /// Skips an ID that is already pooled, without logging.
    /// </summary>
    public void AddTalentPool(int id)
    {
        if (_talentPool.Contains(id))
        {
            return;
        }
        talentPool.Add(DataTalentManager.Instance().GetDataByID(id));
        _talentPool.Add(id);
    }
    
    public void AddTalentPool(DataTalent data)
    {
        if (_talentPool.Contains(data.ID))
        {
            return;
        }
        talentPool.Add(data);
        _talentPool.Add(data.ID);
    }
    
    public void RemoveTalentPool(DataTalent data)
    {
        talentPool.Remove(data);
        _talentPool.Remove(data.ID);
    }
    
    public void ClearTalentPool()
    {
        talentPool.Clear();
        _talentPool.Clear();
    }
    
    /// <summary>
    /// Must be paired with ClearListener, which removes the same handlers; the private overloads
    /// are chosen by the ItemTreasure and UnitData argument types.
    /// </summary>
    public void InitListener()
    {
        Singleton<EventCenter>.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, RemoveTreasurePool);
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.addItem, RemoveShipUnitPool);
        processStatistics.InitListener();
    }
    
    /// <summary>
    /// Maps any unit level back to its level 1 row, the form the pool stores.
    /// </summary>
    private void RemoveShipUnitPool(UnitData unitData)
    {
        if (!Define.defineValue.removeFromUnitAndTreasurePool)
        {
            return;
        }
        RemoveShipUnitPool(unitData.GetDataLV1());
    }
    
    /// <summary>
    /// Unlike the addItem listener, this ignores the removal switch.
    /// </summary>
    public void RemoveFromShipUnitPool(UnitData unitData)
    {
        RemoveShipUnitPool(unitData.GetDataLV1());
    }
    
    /// <summary>
    /// Empties only the enemy and event pools; the unit, treasure and talent pools are left as they
    /// are.
    /// </summary>
    public void ClearPool()
    {
        enemyPool.Clear();
        eventPool.Clear();
    }
    
    /// <summary>
    /// Tears down the run: destroys the refit view, detaches the current pilot from the save,
    /// resets the camera, clears treasures and removes the listeners added in InitListener.
    /// </summary>
    public void ClearListener()
    {
        ShipRefitController.DestroyShipRefit();
        var currentSaveData = Singleton<SaveManager>.Instance().GetCurrentSaveShipData();
        if(currentSaveData != null) currentSaveData.currentPilot = null;
        Singleton<UIManager>.Instance().mainCamera.transform.position = new Vector3(0, 0, -10);
        Singleton<ItemManager>.Instance().ClearTreasure();
        Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, RemoveTreasurePool);
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.addItem, RemoveShipUnitPool);
        if (processStatistics != null)
        {
            processStatistics.RemoveListener();
        }
        Singleton<ShipDatasManager>.Instance().RemoveTalentListener();
    }

    /// <summary>
    /// Shows a tip with the number of days added, not the new total.
    /// </summary>
    public void AddDays(int days)
    {
        currentDays += days;
        Singleton<UIManager>.Instance().ShowTips(true, string.Format(LeanLocalization.GetTranslationText("Days/Title"), days));
    }
    
    /// <summary>
    /// Refreshes the bounty panel with the new entry only when the inventory panel exists.
    /// </summary>
    public void AddBountyEvent(int id)
    {
        BountyEventProcess data = new BountyEventProcess(id);
        bountyEvents.Add(data);
        InventoryPanel inventoryPanel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        if (inventoryPanel != null)
        {
            inventoryPanel.bountyEventPanel.Refresh(data);
        }
    }
}
