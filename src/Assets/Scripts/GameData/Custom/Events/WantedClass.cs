/*
 * Holds the data for one commission: a group of scheduled events and the reward bundle paid for
 * it. EventGroupItem tracks each event's remaining trigger count and day countdown, and EventGroup
 * collects those items under a shared day value. Wanted is built from enemy data plus an optional
 * reward row. Its constructor draws random treasures and units and removes each drawn entry from
 * the pools held by WantedManager's wantedProcess. Extra rewards can be appended later, and
 * ClearRewards wipes the payout after plunder.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 委託の事象グループ
/// </summary>
public class EventGroupItem
{
    public int id = 0;
    public int times = 0;
    public int showID = 0;
    public int days = 0;
    public Vector2Int posIndex;

    /// <summary>
    /// Only times is serialized; finished is rebuilt from it on load, so times must hold the state.
    /// </summary>
    [LitJson.Extensions.JsonIgnore]
    public bool finished
    {
        // Finished means no triggers remain: times 0 or any negative value reads as finished, and
        // times 3 reads as unfinished.
        get
        {
            if (times > 0)
            {
                return false;
            }
            return true;
        }
        // Setting true zeroes the count; setting false refills it to the configured trigger count
        // rather than restoring any earlier value.
        set
        {
            if (value == true)
            {
                times = 0;
            }
            else
            {
                times = Define.defineValue.eventTriggerTimes;
            }
        }
    }

    public EventGroupItem()
    {

    }
    public EventGroupItem(int id, int days, bool finished, int showID)
    {
        this.id = id;
        this.days = days;
        // This goes through the finished setter, so it is what gives times its starting value;
        // times stays 0 until then.
        this.finished = finished;
        this.showID = showID;
    }

    /// <summary>
    /// Shifts the countdown and clamps at zero, e.g. days 2 with offset -5 gives 0, not -3.
    /// </summary>
    public void OffsetDays(int offset)
    {
        days += offset;
        if (days < 0)
        {
            days = 0;
        }
    }

    public void SetPosIndex(Vector2Int posIndex)
    {
        this.posIndex = posIndex;
    }
}
/// <summary>
/// days here is separate from each item's own days; OffsetDays changes only the item it is called
/// on.
/// </summary>
public class EventGroup
{
    public int days = 0;
    public List<EventGroupItem> events = new List<EventGroupItem>();

    public EventGroup()
    {

    }
}

/// <summary>
/// 委託の報酬
/// </summary>
public class Wanted
{
    public Tool.Database.DataEnemyShip enemyData;
    public int phase;
    public List<int> treasureIDs = new List<int>();
    public List<UnitData> unitChoiceIDs = new List<UnitData>();
    public List<int> treasureChoiceIDs = new List<int>();
    public List<List<int>> talentChoices = new List<List<int>>();
    public int rewardStarCoin = 0;
    public EventGroup eventGroup;
    public List<int> extraCoinItem = new List<int>();
    public List<int> extraEventItem = new List<int>();
    public UnitData unitData;
    public bool expansion = false;
    public int move = 0;
    public bool repaire = false;
    public bool legend = false;
    /// <summary>
    /// コアポイント
    /// </summary>
    public int corePoint = 0;                               //コアポイント
    public int extraDays = 0;
    public WantedProcessStatus battleOver;
    public bool bountyOver = false;
    public int battleEventID = 0;
    public int eventGroupPhase = 0;

    public Wanted()
    {
        
    }
    /// <summary>
    /// Base fields are set before the null check, so a null dataReward still gives a usable Wanted
    /// with the star coins and battle event but no drawn rewards.
    /// </summary>
    public Wanted(Tool.Database.DataEnemyShip enemyData, Tool.Database.DataReward dataReward, int phase, EventGroup eventGroup, int rewardStarCoin = 0, int battleEventID = 0)
    {
        this.enemyData = enemyData;
        this.phase = phase;
        this.eventGroup = eventGroup;
        // The configured extra coin is always added on top, so passing 0 still yields
        // Define.defineValue.extraCoin.
        this.rewardStarCoin = rewardStarCoin + Define.defineValue.extraCoin;
        this.battleEventID = battleEventID;

        if (dataReward == null)
        {
            return;
        }
        this.eventGroupPhase = dataReward.EeventGroupPhase;
        if (dataReward.Treasure == true)
        {
            // Draws one treasure of any rarity, then removes it from the shared treasure pool.
            int treaID = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null).ID;
            treasureIDs.Add(treaID);
            Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(Tool.Database.DataTreasureManager.Instance().GetDataByID(treaID));

        }
        if (dataReward.Choice == true)
        {
            List<UnitData> idList;
            // モナーク (EnemyType 2) draws its unit choices from the rarer sets; every other type uses
            // the unrestricted draw. Each drawn unit is removed from the ship unit pool.
            if (enemyData.EnemyType != 2)
            {
                idList = RandomTypes.RandomByChoicesByRandomType(Define.defineValue.unitChoiceNum, RandomRareLimit.Null);
            }
            else//モナークのユニット選択肢はレア度<ミシック>＋<神話　進化前>
            {
                idList = RandomTypes.RandomByShipUnitsRare2PlusAndRare3(Define.defineValue.unitChoiceNum);
            }

            foreach (var unitID in idList)
            {
                unitChoiceIDs.Add(unitID);
                Singleton<WantedManager>.Instance().wantedProcess.RemoveFromShipUnitPool(unitID);
            }
        }
        if (dataReward.TreasureChoice == true)
        {
            List<Tool.Database.DataTreasure> dt_list = null;
            // EnemyType 1 draws from any rarity. EnemyType 2 draws only rarity 2 while
            // currentBigPhase is 0, and only rarity 3 after that. Any other type leaves dt_list
            // null and adds no treasure choices.
            if (enemyData.EnemyType == 1)
            {
                dt_list = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum, RandomRareLimit.Null);
            }
            else if (enemyData.EnemyType == 2 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 0)
            {
                dt_list = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum, RandomRareLimit.OnlyRare_2);
            }
            else if (enemyData.EnemyType == 2)
            {
                dt_list = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum, RandomRareLimit.OnlyRare_3);
            }
            if (dt_list != null)
            {
                foreach (var treaData in dt_list)
                {
                    treasureChoiceIDs.Add(treaData.ID);
                    Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(treaData);
                }

            }
        }
        // These flags are only ever raised here, so fields keep their defaults when the row does
        // not set them.
        if (dataReward.Expansion == true)
        {
            this.expansion = true;
        }
        if (dataReward.Move > 0)
        {
            this.move = dataReward.Move;
        }
        if (dataReward.Repair == true)
        {
            this.repaire = true;
        }
        if (dataReward.Legend == true)
        {
            this.legend = true;
        }
    }

    /// <summary>
    /// 追加報酬<スターコイン>
    /// </summary>
    public void AddExtraCoinItem(int num)
    {
        this.extraCoinItem.Add(num);
    }
    /// <summary>
    /// 追加報酬<特殊イベント>
    /// </summary>
    public void AddExtraEventItem(int ID)
    {
        this.extraEventItem.Add(ID);
    }
    /// <summary>
    /// 追加報酬<トレジャー>
    /// </summary>
    public void AddExtraTreasure(int ID)
    {
        this.treasureIDs.Add(ID);
    }
    /// <summary>
    /// 追加報酬<天賦選択>
    /// </summary>
    public void SetExtraTalentChoice(List<int> ids)
    {
        this.talentChoices.Add(ids);
    }
    /// <summary>
    /// Restore and RestoreHalf share the same icon, and any tag not listed falls back to the
    /// "other" icon.
    /// </summary>
    public static Sprite GetSpriteByTag(RewardTag rewardTag)
    {
        switch (rewardTag)
        {

            case RewardTag.StarCoin:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "starcoin");
            case RewardTag.Treasure:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "treasure");
            case RewardTag.TreasureChoice:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "treasure_choice");
            case RewardTag.UnitChoice:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "unit_choice");
            case RewardTag.Expansion:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "expansion");
            case RewardTag.Material:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "material");
            case RewardTag.Life:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "life");
            case RewardTag.Move:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "move");
            case RewardTag.Restore:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "repair&move");
            case RewardTag.Unit:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "unit");
            case RewardTag.Shield:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "shield");
            case RewardTag.Shop:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "shop");
            case RewardTag.SlotRefit:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "slotrefit");
            case RewardTag.Upgrade:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "upgrade");
            case RewardTag.Legend:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "legend");
            case RewardTag.RestoreHalf:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "repair&move");
            default:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "other");
        }
    }

    /// <summary>
    /// 略奪後の報酬初期化
    /// </summary>
    public void ClearRewards()
    {
        rewardStarCoin = 0;
        unitData = null;
        treasureIDs.Clear();
        unitChoiceIDs.Clear();
        treasureChoiceIDs.Clear();
        talentChoices.Clear();
        expansion = false;
        move = 0;
        repaire = false;
        legend = false;
        corePoint = 0;
        extraDays = 0;
    }
}
