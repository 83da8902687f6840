/*
 * Gathers the text keys for the game's named events in one static class, grouped by #region into
 * input, dragging and UI, value refreshes, battle and turn stages, power loading and abilities,
 * shield and HP, process flow, vacation, items, shop, story events and saves. Each key is a static
 * readonly string. Most values are the field name with its first letter in upper case, but several
 * differ in case or spelling, so any code that matches events by text must use the value as
 * written. Many keys come in pairs: a plain key and one whose value ends in 'Preview', and the two
 * always hold different strings.
 */
using UnityEngine;

/// <summary>
/// Being static, the class can be neither instantiated nor inherited, so every key is reached as
/// EventName.member. The fields are readonly rather than const, so the strings are assigned when
/// the type is first initialised and cannot appear as switch case labels or attribute arguments.
/// </summary>
public static class EventName
{
    #region 游戏进程
    /// <summary>
    /// Every initialiser in the class is a string literal, so static initialisation order does not
    /// matter: no field reads another.
    /// </summary>
    public static readonly string gameStart = "GameStart";    // 游戏开始
    #endregion
    #region 输入
    public static readonly string keyDown = "KeyDown";
    public static readonly string keyUp = "KeyUp";
    #endregion
    #region 可移动判定
    public static readonly string moveCheck = "MoveCheck"; /// 判定点
    public static readonly string moveCheckPreview = "MoveCheckPreview";
    #endregion
    #region 可移动后触发效果
    public static readonly string moved = "Moved";                         // 移动后（实例为站位）
    public static readonly string movedPreview = "MovedPreview";            // 移动预览后（实例为站位）
    #endregion
    #region 拖拽效果
    /// <summary>
    /// Dragging has three separate stages, begin, end and drop, each with its own value; dragEnd
    /// and drop are distinct strings, so matching one never matches the other.
    /// </summary>
    public static readonly string dragBegin = "DragBegin";         // 拖拽开始
    public static readonly string dragEnd = "DragEnd";             // 拖拽结束
    public static readonly string drop = "Drop";                   // 释放
    #endregion
    #region ui交互
    public static readonly string buttonClick = "ButtonClick";    // 按钮点击

    public static readonly string pointEnter = "PointEnter";      // 进入Display范围
    public static readonly string pointExit = "PointExit";        // 离开Display范围
    #endregion
    #region 数值变更
    /// <summary>
    /// Here the second value puts 'After' at the front, 'AfterUpdatePowerShow', unlike later keys
    /// such as powerLoadedAfter that put it at the end, so a search for the suffix alone will miss
    /// it.
    /// </summary>
    public static readonly string updatePowerShow = "UpdatePowerShow";      // 刷新动力显示
    public static readonly string afterUpdatePowerShow = "AfterUpdatePowerShow";     // 刷新动力显示后

    public static readonly string refreshText = "RefreshText";              // 更新文本
    #endregion
    #region 战斗进程
    /// <summary>
    /// Four preview-stage keys, each a distinct value: PreviewStart, then PreviewEndPre, PreviewEnd
    /// and PreviewEndOver, whose names mark stages around the end of a preview.
    /// </summary>
    public static readonly string previewStart = "PreviewStart";                // 预览开始
    public static readonly string previewEndPre = "PreviewEndPre";              // 预览结束前
    public static readonly string previewEnd = "PreviewEnd";                    // 预览结束
    public static readonly string previewEndOver = "PreviewEndOver";            // 预览结束完成

    public static readonly string shipUnitTotalPowerChange = "ShipUnitTotalPowerChange";    // 船员动力变更

    public static readonly string equiptUnit = "EquiptUnit";                // 装配船员
    public static readonly string equiptUnitFail = "EquiptUnitFail";        // 装配船员失败
    public static readonly string loadLimit = "LoadLimit";                  // 操作限制
    /// <summary>
    /// This is the only field in the class named with an initial capital; C# identifiers are
    /// case-sensitive, so references must write EventName.AddTalent exactly.
    /// </summary>
    public static readonly string AddTalent = "AddTalent";                  // 增加特质
    public static readonly string powerDragStart = "PowerDragStart";        // 动力拖拽开始
    public static readonly string powerDragEnd = "PowerDragEnd";            // 动力拖拽结束
    public static readonly string endTurnClick = "EndTurnClick";            // 点击结束回合
    public static readonly string changedResolution = "ChangedResolution";  // 分辨率改变
    public static readonly string battleInit = "BattleInit";                // 战斗初始化              
    /// <summary>
    /// The battle-start keys form a named chain: BattleStartPreBefore, BattleStartPre, BattleStart,
    /// BattleStartEnd, BattleStartEndAfter and BattleStartEndAfterOver. Each value is distinct, so
    /// matching one stage by text never matches another.
    /// </summary>
    public static readonly string battleStartPreBefore = "BattleStartPreBefore"; // 战斗开始前(前)
    public static readonly string battleStartPre = "BattleStartPre";        // 战斗开始前
    public static readonly string battleStart = "BattleStart";              // 战斗开始
    public static readonly string battleStartEnd = "BattleStartEnd";        // 战斗开始末尾
    public static readonly string battleStartEndAfter = "BattleStartEndAfter";  // 战斗开始后
    public static readonly string battleStartEndAfterOver = "BattleStartEndAfterOver";  // 战斗开始后完毕
    public static readonly string enemyTurnInit = "EnemyTurnInit";          // 敌人回合初始化 用于注册
    public static readonly string enemyTurnPre = "EnemyTurnPre";            // 敌人回合前
    /// <summary>
    /// The trailing note repeats the one on enemyTurnAfter, but the values differ:
    /// 'EnemyTurnPreAfter' here and 'EnemyTurnAfter' below. Go by the value when choosing a key.
    /// </summary>
    public static readonly string enemyTurnPreAfter = "EnemyTurnPreAfter";  // 敌人回合后
    public static readonly string enemyTurnCount = "EnemyTurnCount";        // 敌人效果
    public static readonly string enemyTurn = "EnemyTurn";                  // 敌人回合
    public static readonly string enemyTurnAfter = "EnemyTurnAfter";        // 敌人回合后

    public static readonly string enemyTurnEndBefore = "EnemyTurnEndBefore";    // 敌人回合末尾（前）
    public static readonly string enemyTurnEnd = "EnemyTurnEnd";            // 敌人回合末尾
    public static readonly string enemyTurnEndAfter = "EnemyTurnEndAfter";  // 敌人回合末尾（后）

    /// <summary>
    /// The player-turn keys mirror the enemy-turn keys one for one, from Init through EndAfter,
    /// with 'Player' in place of 'Enemy' in every value; playerTurnPreAfter carries the same
    /// repeated note as its enemy counterpart.
    /// </summary>
    public static readonly string playerTurnInit = "PlayerTurnInit";        // 玩家回合初始化 用于注册
    public static readonly string playerTurnPre = "PlayerTurnPre";          // 玩家回合前
    public static readonly string playerTurnPreAfter = "PlayerTurnPreAfter";// 玩家回合后
    public static readonly string playerTurnCount = "PlayerTurnCount";      // 玩家效果
    public static readonly string playerTurn = "PlayerTurn";                // 玩家回合
    public static readonly string playerTurnAfter = "PlayerTurnAfter";      // 玩家回合后

    public static readonly string playerTurnEndBefore = "PlayerTurnEndBefore";  // 玩家回合末尾（前）
    public static readonly string playerTurnEnd = "PlayerTurnEnd";            // 玩家回合末尾
    public static readonly string playerTurnEndAfter = "PlayerTurnEndAfter";  // 玩家回合末尾（后）

    /// <summary>
    /// Keys in this group keep the spelling 'Caculate' in both field and value, so text comparisons
    /// must use it as written.
    /// </summary>
    public static readonly string turnCaculatePre = "TurnCaculatePre";            // 行动结算前
    public static readonly string turnCaculate = "TurnCaculate";                  // 行动结算
    public static readonly string turnCaculateEnd = "TurnCaculateEnd";            // 行动结算后
    public static readonly string turnCaculateEndAfter = "TurnCaculateEndAfter";  // 行动结算后（后）
    public static readonly string battleEnd = "BattleEnd";  // 战斗逻辑末尾
    public static readonly string battleClear = "BattleClear";              // 战斗清除

    /// <summary>
    /// slotLoad and slotLoadPreview sit in the battle-process region, apart from the loading keys
    /// further down such as loadPower.
    /// </summary>
    public static readonly string slotLoad = "SlotLoad";                          // Slot负载变化
    public static readonly string slotLoadPreview = "SlotLoadPreview";            // Slot负载预备变化
    #endregion

    #region 战力
    /// <summary>
    /// Among the break keys, recovery has no preview partner, while hurt and trigger each have one.
    /// </summary>
    public static readonly string breakRecover = "BreakRecover";            // 战力恢复
    public static readonly string breakHurt = "BreakHurt";                  // 战力受伤
    public static readonly string breakHurtPreview = "BreakHurtPreview";    // 战力受伤预览

    public static readonly string breakTrigger = "BreakTrigger";            // 战力触发
    public static readonly string breakTriggerPreview = "BreakTriggerPreview";// 战力触发预览
    #endregion
    #region 附加动力
    /// <summary>
    /// powerAddedChange has no preview partner, while the add and remove keys each have one.
    /// </summary>
    public static readonly string powerAddedChange = "PowerAddedChange";    // 附加动力变化
    public static readonly string powerAddedAdd = "PowerAddedAdd";    // 添加附加动力
    public static readonly string powerAddedAddPreview = "PowerAddedAddPreview";    // 添加附加动力预览
    public static readonly string powerAddedRemove = "PowerAddedRemove";    // 移除附加动力
    public static readonly string powerAddedRemovePreview = "PowerAddedRemovePreview";    // 移除附加动力预览
    #endregion
    #region 战斗逻辑
    public static readonly string battleVictory = "BattleVictory";    // 战斗胜利
    public static readonly string battleFail = "BattleFail";          // 战斗失败

    public static readonly string turnCaculate_DamagePre = "TurnCaculate_DamagePre"; // 行动结算伤害前
    /// <summary>
    /// The field name ends in 'Damaged' while the value ends in 'Damage', so matching by text needs
    /// the value, not the field name.
    /// </summary>
    public static readonly string turnCaculate_Damaged = "TurnCaculate_Damage"; // 行动结算伤害
    #region 护盾逻辑
    /// <summary>
    /// In the shield group, heal, damage and break each have a preview partner; ShieldMaxAdd and
    /// ShieldMaxSub have none.
    /// </summary>
    public static readonly string shieldHealed = "ShieldHealed"; // 护盾被治疗
    public static readonly string shieldHealedPreview = "ShieldHealedPreview"; // 护盾被预备治疗

    public static readonly string shieldDamaged = "ShieldDamaged"; // 护盾被伤害
    public static readonly string shieldDamagedPreview = "ShieldDamagedPreview"; // 护盾被伤害预览

    public static readonly string shieldMaxAdd = "ShieldMaxAdd"; // 护盾增加最大值
    public static readonly string shieldMaxSub = "ShieldMaxSub"; // 护盾减少最大值

    public static readonly string shieldBreak = "ShieldBreak"; // 护盾被击破
    public static readonly string shieldBreakPreview = "ShieldBreakPreview"; // 护盾被击破预览
    #endregion
    #region 血量逻辑
    /// <summary>
    /// hpHealed has no preview partner, unlike the damage keys below, and directlyDamage stands
    /// alone.
    /// </summary>
    public static readonly string hpHealed = "HpHealed"; // 血量被治疗

    public static readonly string hpDamagePre = "HpDamagePre"; // 血量受伤前
    public static readonly string hpDamagePrePreview = "HpDamagePrePreview"; // 血量受伤前预览

    public static readonly string hpDamaged = "HpDamaged"; // 血量被伤害
    public static readonly string hpDamagedPreview = "HpDamagedPreview"; // 血量被伤害预览

    public static readonly string directlyDamage = "DirectlyDamage"; // 直接伤害
    #endregion

    /// <summary>
    /// The move and exchange change keys each have a preview partner whose value adds 'Preview' at
    /// the end of the plain value.
    /// </summary>
    public static readonly string moveChangeInBattle = "MoveChangeInBattle"; // 战斗开始前改变移动力
    public static readonly string moveChangeInBattlePreview = "MoveChangeInBattlePreview"; // 战斗预览开始前改变移动力预览

    public static readonly string exchangeChangeInBattle = "ExchangeChangeInBattle"; // 战斗开始前改变交换力
    public static readonly string exchangeChangeInBattlePreview = "ExchangeChangeInBattlePreview"; // 战斗预览开始前改变交换力预览

    /// <summary>
    /// Win, Lose and Equal are short, generic values. No other key in this class shares them, so
    /// any new key must avoid reusing these words as its exact value.
    /// </summary>
    public static readonly string win = "Win";          // 战力克制
    public static readonly string lose = "Lose";        // 战力被克制
    public static readonly string equal = "Equal";    // 战力平手

    public static readonly string battleResult = "BattleResult";  // 战斗结算
    public static readonly string battleResultCheck = "BattleResultCheck";  // 战斗结算判定
    public static readonly string battleResultRefreshOver = "BattleResultRefreshOver"; // 战斗结算 总体刷新结束
    #endregion
    #region 规格检测
    public static readonly string loadColorCheck = "LoadColorCheck";  // 规格检测
    public static readonly string loadColorCheckPreview = "LoadColorCheckPreview";  // 规格预览检测
    /// <summary>
    /// Carries the same note as loadColorCheckPreview but holds a different value,
    /// 'LoadColorCheckSlotVisual', and has no preview partner of its own.
    /// </summary>
    public static readonly string loadColorCheckSlotVisual = "LoadColorCheckSlotVisual";  // 规格预览检测
    /// <summary>
    /// The tryLoadPower keys cover two stages, during and after, each with a preview partner: four
    /// values in all.
    /// </summary>
    public static readonly string tryLoadPower = "TryLoadPower"; // 尝试加载初始化动力中
    public static readonly string tryLoadPowerPreview = "TryLoadPowerPreview" ; // 尝试加载初始化动力中预览
    public static readonly string tryLoadPowerAfter = "TryLoadPowerAfter";  // 尝试加载初始化动力后
    public static readonly string tryLoadPowerAfterPreview = "TryLoadPowerAfterPreview"; // 尝试加载初始化动力后预览

    public static readonly string powerToContainer = "PowerToContainer";  // 动力回到初始容器
    public static readonly string powerToContainerPreview = "PowerToContainerPreview"; // 动力回到初始容器预览
    #endregion
    #region 加载
    public static readonly string inactiveLoad = "InactiveLoad"; // 加载中断

    public static readonly string loadPower = "LoadPower"; // 负载动力
    public static readonly string loadPowerPreview = "LoadPowerPreview"; // 负载动力预备

    public static readonly string powerLoading= "PowerLoading"; // 动力不可加载
    public static readonly string powerLoadingPreview = "PowerLoadingPreview"; // 动力预备不可加载

    /// <summary>
    /// The loaded keys form three named stages, PowerLoaded, PowerLoadedAfter and
    /// PowerLoadedAfterOver. Each is paired with a value that is the plain value plus 'Preview'.
    /// </summary>
    public static readonly string powerLoaded = "PowerLoaded"; // 动力加载
    public static readonly string powerLoadedPreview = "PowerLoadedPreview"; // 动力预备加载

    public static readonly string powerLoadedAfter = "PowerLoadedAfter"; // 动力加载后
    public static readonly string powerLoadedAfterPreview = "PowerLoadedAfterPreview"; // 动力预备加载后

    public static readonly string powerLoadedAfterOver = "PowerLoadedAfterOver"; // 动力加载后结束
    public static readonly string powerLoadedAfterOverPreview = "PowerLoadedAfterOverPreview"; // 动力预备加载后结束

    /// <summary>
    /// clearLoad and clearLoadEnd have no preview partners, unlike most loading keys above.
    /// </summary>
    public static readonly string clearLoad = "ClearLoad"; // 清除负载
    public static readonly string clearLoadEnd = "ClearLoadEnd"; // 清除完成
    #endregion
    #region 能力
    /// <summary>
    /// Ability keys in this region pair a plain and a 'Preview' value. The exceptions are
    /// createPowerShowCase, countDown, countDownTrigger, the two selectDir keys and
    /// refreshSlotVisual, which have no preview partner.
    /// </summary>
    public static readonly string use = "Use"; // 使用动力能力
    public static readonly string usePreview = "UsePreview"; // 预览使用动力能力

    public static readonly string createPowerShowCase = "CreatePowerShowCase";  // 尝试生成动力展示前
    public static readonly string createPower = "CreatePower"; // 尝试生成动力
    public static readonly string createPowerPreview = "CreatePowerPreview"; // 尝试预览生成动力
    public static readonly string createdPower = "CreatedPower"; // 生成动力
    public static readonly string createdPowerPreview = "CreatedPowerPreview"; // 生成动力预备
    public static readonly string createdPowerByUnit = "CreatedPowerByUnit"; // 由船员生成动力
    public static readonly string createdPowerByUnitPreview = "CreatedPowerByUnitPreview"; // 由船员生成动力预备

    public static readonly string powerPointUp = "PowerPointUp"; // 动力点提升
    public static readonly string powerPointUpPreview = "PowerPointUpPreview"; // 动力点提升预备
    public static readonly string powerPointDown = "PowerPointDown"; // 动力点减少
    public static readonly string powerPointDownPreview = "PowerPointDownPreview"; // 动力点减少预备

    public static readonly string powerColorUp = "PowerColorUp"; // 动力颜色提升
    public static readonly string powerColorUpPreview = "PowerColorUpPreview"; // 动力颜色提升预备
    public static readonly string powerColorDown = "PowerColorDown"; // 动力颜色减少
    public static readonly string powerColorDownPreview = "PowerColorDownPreview"; // 动力颜色减少预备


    public static readonly string loadFull = "LoadFull"; // 负载饱和
    public static readonly string loadFullPreview = "LoadFullPreview"; // 负载饱和预备

    public static readonly string overclock = "Overclock"; // 过载
    public static readonly string overclockPreview = "OverclockPreview"; // 过载预备
    public static readonly string charge = "Charge"; // 充能
    public static readonly string chargePreview = "ChargePreview"; // 充能预览
    public static readonly string chargeTrigger = "ChargeTrigger"; // 充能触发
    public static readonly string chargeTriggerPreview = "ChargeTriggerPreview"; // 充能触发预览
    public static readonly string triangle = "Triangle"; // 三角能力
    public static readonly string trianglePreview = "TrianglePreview"; // 三角能力预览
    public static readonly string triangleTrigger = "TriangleTrigger"; // 三角能力触发
    public static readonly string triangleTriggerPreview = "TriangleTriggerPreview"; // 三角能力预览触发
    public static readonly string countDown = "CountDown"; // 倒数
    public static readonly string countDownTrigger = "CountDownTrigger"; // 倒数触发
    public static readonly string destroyPowerCore = "DestroyPowerCore"; // 摧毁动力核心
    public static readonly string destroyPowerCorePreview = "DestroyPowerCorePreview"; // 摧毁动力核心预览
    public static readonly string sleep = "Sleep"; // 核心休眠
    public static readonly string sleepPreview = "SleepPreview"; // 核心休眠预览
    public static readonly string wake = "Wake"; // 核心唤醒
    public static readonly string wakePreview = "WakePreview"; // 核心唤醒预览

    public static readonly string exchangePre = "ExchangePre"; // 交换前触发
    public static readonly string exchangePrePreview = "ExchangePrePreview"; // 交换前触发预览
    /// <summary>
    /// This is an ability key; exchangeChangeInBattle and exchangeAdd_normal elsewhere hold
    /// different values, so the shared word does not make them interchangeable.
    /// </summary>
    public static readonly string exchange = "Exchange"; // 交换
    public static readonly string exchangePreview = "ExchangePreview"; // 交换预览

    public static readonly string selectDirUnits = "SelectDirUnits"; // 选择方位船员
    public static readonly string selectDirCells = "SelectDirCells"; // 选择方位格子


    public static readonly string destroyUnit = "DestroyUnit"; // 销毁船员（血量<=0）
    public static readonly string destroyUnitPreview = "DestroyUnitPreview"; // 销毁船员（血量<=0）预览

    public static readonly string destroyUnitAfter = "DestroyUnitAfter"; // 销毁船员后
    public static readonly string destroyUnitAfterPreview = "DestroyUnitAfterPreview"; // 销毁船员后预览

    /// <summary>
    /// The value starts with a lower-case letter, unlike nearly all others. Default string equality
    /// in .NET is ordinal and case-sensitive, so 'RefreshSlotVisual' would not match it.
    /// </summary>
    public static readonly string refreshSlotVisual = "refreshSlotVisual"; // 更新格子小蓝点

    #endregion
    #region 流程
    public static readonly string processOver = "ProcessOver"; // 流程结束
    /// <summary>
    /// The process keys include three init-related values, ProcessInited, ProcessInitedAfter and
    /// StartInitProcess, each distinct; StartProcess and StartProcessAfter form a separate pair.
    /// </summary>
    public static readonly string processInited = "ProcessInited"; // 流程初始化
    public static readonly string processInitedAfter = "ProcessInitedAfter"; // 流程初始化后
    public static readonly string processNewArea = "ProcessNewArea"; // 流程新区域

    public static readonly string startInitProcess = "StartInitProcess"; // 开始流程初始化
    public static readonly string startProcess = "StartProcess"; // 开始流程
    public static readonly string startProcessAfter = "StartProcessAfter"; // 开始流程后

    /// <summary>
    /// The wanted keys split first-time setup, refresh and repeat setup into three values.
    /// startBounty sits with them in the process region, while the bounty event keys are in the
    /// event region.
    /// </summary>
    public static readonly string wantedFirstInit = "WantedFirstInit"; // 悬赏初次初始化
    public static readonly string wantedRefresh = "WantedRefresh"; // 悬赏刷新
    public static readonly string wantedInit = "WantedInit"; // 悬赏初始化
    public static readonly string startBounty = "StartBounty"; // 开始赏金任务

    #endregion
    #region 度假
    /// <summary>
    /// reOver and endVacation carry the same note but hold different values, 'ReOver' and
    /// 'EndVacation', so pick by value; endVacationCheck is a third, separate key.
    /// </summary>
    public static readonly string reOver = "ReOver"; // 度假结束


    public static readonly string startVacation = "StartVacation"; // 度假开始
    public static readonly string vacationShow = "VacationShow"; // 度假显示
    public static readonly string vacationHide = "VacationHide"; // 度假隐藏
    public static readonly string endVacation = "EndVacation"; // 度假结束
    public static readonly string endVacationCheck = "EndVacationCheck"; // 度假结束检测
    public static readonly string vacationButtonEnter = "VacationButtonEnter"; // 度假按钮进入
    public static readonly string vacationButtonExit = "VacationButtonExit"; // 度假按钮离开

    public static readonly string enemyNotice = "EnemyNotice"; // 敌人告知

    #endregion
    #region 物品
    public static readonly string refreshInventory = "RefreshInventory"; // 刷新物品库存
    public static readonly string inventoryPage = "InventoryPage"; // 物品库存页面
    #region 装备
    /// <summary>
    /// Another lower-case value, 'itemRefresh', distinct from refreshInventory and refreshTreasure;
    /// matching must use this exact casing.
    /// </summary>
    public static readonly string itemRefresh = "itemRefresh"; // 物品刷新

    public static readonly string refitChange = "RefitChange"; // 改装变化

    public static readonly string addItem = "AddItem"; // 添加物品
    public static readonly string removeItem = "RemoveItem"; // 移除物品
    #endregion
    #region 宝物
    public static readonly string addTreasure = "AddTreasure"; // 添加宝物
    public static readonly string showTreasure = "ShowTreasure"; // 展示宝物（添加或移除）
    public static readonly string removeTreasure = "RemoveTreasure"; // 移除宝物
    public static readonly string refreshTreasure = "RefreshTreasure"; // 刷新宝物
    #endregion
    #region 货币
    /// <summary>
    /// Among the coin keys, costCoin has no 'Pre' stage, while adding has AddCoinPre ahead of
    /// AddCoin.
    /// </summary>
    public static readonly string costCoin = "CostCoin"; // 消耗硬币

    public static readonly string addCoinPre = "AddCoinPre"; // 添加硬币前

    public static readonly string addCoin = "AddCoin"; // 添加硬币
    #endregion

    #endregion
    #region 正常args交换
    /// <summary>
    /// These keys end in a lower-case '_normal' suffix and carry no notes. Move and exchange each
    /// have an Add and a Sub value, and damage has heal, take and none.
    /// </summary>
    public static readonly string healDamage_normal = "HealDamage_normal";
    public static readonly string takeDamage_normal = "TakeDamage_normal";
    public static readonly string noDamage_normal = "NoDamage_normal";
    public static readonly string moveAdd_normal = "MoveAdd_normal";
    public static readonly string moveSub_normal = "MoveSub_normal";
    public static readonly string exchangeAdd_normal = "ExchangeAdd_normal";
    public static readonly string exchangeSub_normal = "ExchangeSub_normal";
    #endregion

    #region Shop
    /// <summary>
    /// Shop keys come in present and past forms, EnterShop and EnteredShop, LeaveShop and
    /// LeavedShop, plus RefreshedShop and Buy, which have no partner; each is a separate value.
    /// </summary>
    public static readonly string enterShop = "EnterShop"; // 进入商店
    public static readonly string enteredShop = "EnteredShop"; // 进入商店后
    public static readonly string refreshedShop = "RefreshedShop"; // 刷新商店
    public static readonly string buy = "Buy"; // 购买
    public static readonly string leaveShop = "LeaveShop"; // 离开商店
    public static readonly string leavedShop = "LeavedShop"; // 离开商店后
    #endregion

    #region coreChange

    public static readonly string coreAddChange = "CoreAddChange"; // 核心增长变化

    public static readonly string coreRemoveChange = "CoreRemoveChange"; // 核心移除变化
    #endregion

    #region days

    public static readonly string daysSpend = "DaysSpend"; // 耗费天数

    #endregion

    #region event
    /// <summary>
    /// The field spells 'allevent' in lower case, but the value is 'AllEventStart'. References use
    /// the field; text matches use the value.
    /// </summary>
    public static readonly string alleventStart = "AllEventStart"; // 全部事件开始
    public static readonly string eventStart = "EventStart";              // 事件开始

    public static readonly string optionTrigger = "OptionTrigger"; // 选项触发

    public static readonly string eventBountyStart = "EventBountyStart"; // 赏金任务开始（掉落宝物）

    public static readonly string eventOver = "EventOver";              // 事件结束

    public static readonly string bountyEventFinished = "BountyEventFinished"; // 赏金任务结束
    #endregion

    #region 选择开始
    /// <summary>
    /// The value has a lower-case 'c', 'UnitchoiceStart', unlike the field's casing, so matching by
    /// text needs the value exactly.
    /// </summary>
    public static readonly string unitChoiceStart = "UnitchoiceStart"; // 船员选择开始
    public static readonly string treasureChoiceStart = "TreasureChoiceStart"; // 宝物选择开始
    #endregion
    #region 等级
    public static readonly string lvup = "LvUp"; // 等级提升
    public static readonly string upgradeShowMarkChange = "UpgradeShowMarkChange"; // 升级预览指示变化
    #endregion

    #region 机体动力视觉变化
    public static readonly string powerVisualChange = "PowerVisualChange"; // 机体视觉变化

    public static readonly string keyboardShowOn = "KeyboardShowOn"; // 开启关键词指示图标

    public static readonly string keysignerRefresh = "KeysignerRefresh"; // 关键词指示器刷新

    public static readonly string keyWordInit = "KeyWordInit"; // 关键词初始化

    public static readonly string talentTrigger = "TalentTrigger"; // 特质触发
    #endregion

    #region 存档
    /// <summary>
    /// This is the only key in the save region; field and value keep the spelling 'Alose' as
    /// written.
    /// </summary>
    public static readonly string clearAloseHistory = "ClearAloseHistory"; // 清除存档历史         
    #endregion

    /// <summary>
    /// This key and pilotmono_ below sit outside every region.
    /// </summary>
    public static readonly string randomTypesRares = "RandomTypesRares"; // 随机动力种类稀有度

    /// <summary>
    /// The only value that ends in an underscore, 'PilotMono_'; the field name keeps that trailing
    /// underscore too.
    /// </summary>
    public static readonly string pilotmono_ = "PilotMono_"; // 飞行员


}
