/*
 * Holds default run tuning as public mutable fields with initializers, so each new instance starts
 * from the same shop sizes, rarity weights, upgrade switches and empty string-keyed maps. The
 * class is partial, and no field here reads or writes another.
 */
using System.Collections.Generic;
using LitJson.Extensions;
using UnityEngine;
using UnityEngine.Serialization;

public partial class DefineValue
{
    //初始
    public int shopUnitNum = 4, shopTreasureNum = 3;
    public int unitChoiceNum = 2, treasureChoiceNum = 2;
    public int coinLimit = 999, upgradeLimit = 1;
    //商店概率
    public int shopUnitRare1 = 50, shopUnitRare2 = 40, shopUnitRare3 = 10, shopTreasureRare1 = 50, shopTreasureRare2 = 40, shopTreasureRare3 = 10;
    /// <summary>
    /// The rarity weights above add up to 100 in each group (50 + 40 + 10), while this rate is a
    /// fraction, 0.25.
    /// </summary>
    public float shopUpgradeRate = 0.25f;
    
    
    //升级
    public int extraCoin = 0;
    /// <summary>
    /// Like extraCoin above, every field in this upgrade group starts at 0 or false.
    /// </summary>
    public int choiceExtraCoin = 0;
    public bool showUnitName = false;
    public int shopDiscount = 0,
        extraShowEventNum = 0;
    public bool chooseUnitAll = false,
        chooseTreasureAll = false,
        recoverAll = false,
        noLimitEquip = false,
        autoPower = false,
        loseTwice = false,
        chargeNoWast = false,
        creditCard = false;
    public int refreshShopTimes = 0;
    public bool battleToFirstRoundTrigger = false,
        overclockPurple = false,
        equalBreak = false,
        shipCenterAsLine = false;
    
    //pro
    public int vacationDaysSub = 0;
    /// <summary>
    /// This group also starts at 0 or false throughout.
    /// </summary>
    public int showTagTreasureDaysSub = 0;
    public bool raceDaysSub= false;
    public int vacationDaysExtra = 0;
    public bool vacationDaysSave = false;
    public int vacationCoinToDaysRate = 0;
    public bool vacationRefresh = false;
    public bool noLoseHPOut = false;
    public bool doubleStart = false;
    public bool resetPoint = false;
    public int enemyMoveCell = 0;
    public int enemyWantedRerollCount = 0;
    
    //乱值传参
    public Dictionary<string, int> eventValuesGlobal = new Dictionary<string, int>();
    /// <summary>
    /// Each map starts empty, and Dictionary's indexer throws KeyNotFoundException on a missing
    /// key, so reads need TryGetValue or ContainsKey.
    /// </summary>
    public Dictionary<string, List<int>> eventListValuesGlobal = new Dictionary<string, List<int>>();
    public Dictionary<string, int> eventValues = new Dictionary<string, int>();//存下次刷新的参数
    public Dictionary<string, List<int>> eventListValues = new Dictionary<string, List<int>>();
    public Dictionary<string, int> talentGlobal = new Dictionary<string, int>();
    
    
    //商店刷新的东西
    public int shopMovePrice = 5;
    public int powerInitNum = 4, powerNumEveryTurn = 3;
    public int moveCount = 1;
    public int eventTriggerTimes = 1;
    public int shopTreasureByTimes = 1;
    public int talentSteal = -1;
    public bool removeFromUnitAndTreasurePool = true;
}
