/*
 * Holds the string paths, with '/' separators and no file extensions, that point to the game's
 * audio, prefabs, UI assets, materials and sprites, grouped by the asset kind their folders name.
 * Three forms occur. A value ending in '/' is a folder that an asset name is appended to. A value
 * ending partway through a file name is a prefix that needs more characters. Every other value
 * names one asset. Every field is static readonly, so the strings are fixed once the class
 * initialises. GetNameWithPath, an extension on string, takes the last '/'-separated part of such
 * a path.
 */
using System;
using UnityEngine;

/// <summary>
/// The class is static and non-generic, which C# requires for the extension method below. Its
/// fields are reached as FilePath.fieldName.
/// </summary>
public static class FilePath
{

    /// <summary>
    /// Returns the part after the last '/'. For example, "Prefabs/Ship/Ship" gives "Ship" and
    /// "UI/Common/TipsPanel" gives "TipsPanel". A string with no '/' comes back whole. As an
    /// extension method it can be called as FilePath.shipResources.GetNameWithPath().
    /// </summary>
    public static string GetNameWithPath(this string path)
    {
        // Only the forward slash splits, so a backslash stays part of the returned name and "A\B"
        // comes back unchanged.
        char[] separator = {'/'};
        // Split keeps empty entries, so doubled or trailing slashes are not skipped. Folder
        // prefixes such as sound end in '/', so calling this method on them does not return the
        // folder's name.
        string[] parts = path.Split(separator);
        // Split always returns at least one element, so the index is valid for any non-null path.
        // A null path throws a NullReferenceException at the Split call.
        return parts[parts.Length-1];
    }


    #region Resources路径
    //大部分路径都是和代码同文件夹，不存，使用相对路径（后跟字符）
    public static readonly string resources = "";

    /// <summary>
    /// Ends in '/', so it is a folder: appending a name gives a full path, e.g.
    /// scriptableShipAssets + "X" gives "ScriptableAssets/ShipAssets/X".
    /// </summary>
    public static readonly string scriptableShipAssets = "ScriptableAssets/ShipAssets/";

    //存放音频资源
    public static readonly string music = "Audio/Music/";
    /// <summary>
    /// A folder prefix. soundTalent lies inside it, so sound + "Talent/" equals soundTalent.
    /// </summary>
    public static readonly string sound = "Audio/Sound/";
    public static readonly string soundTalent = "Audio/Sound/Talent/";
    #endregion
    #region prefab 路径
    //Ship文件夹
    //船体模组
    public static readonly string shipMod = "Prefabs/ShipMod/";
    //飞船
    public static readonly string shipResources = "Prefabs/Ship/Ship";
    //飞船选择阴影
    public static readonly string shipSelectSpriteShadow = "Prefabs/Ship/ShipSelectSpriteShadow";
    //单元类
    //舰船单元
    public static readonly string shipCellResources = "Prefabs/Ship/Cell";
    //插头
    public static readonly string shipUnitResources = "Prefabs/Ship/Unit";
    //插座
    public static readonly string shipUnitSlotResources = "Prefabs/Ship/UnitSlot";
    //飞船图片
    public static readonly string shipSprite = "Prefabs/Ship/ShipSprite";
    //基础底板
    public static readonly string baseDes = "Prefabs/Ship/BaseDes";
    //无背景业务介绍
    public static readonly string baseDesNoBackground = "Prefabs/Ship/BaseDesNoBackground";
    //无背景纯业务介绍
    public static readonly string baseDesNoTreasure = "Prefabs/Ship/BaseDesTreasure";
    //无背景稀有词条
    public static readonly string baseDesNoBackgroundTalent = "Prefabs/Ship/BaseDesNoBackgroundTalent";
    //进度条
    public static readonly string processSlider = "Prefabs/Ship/ProcessSlider";
    //技能描述
    public static readonly string skillDes = "Prefabs/Ship/SkillDes";
    //励起技能描述
    public static readonly string extraDes = "Prefabs/Ship/ExtraDes";
    //提示槽
    public static readonly string tipsSlot = "Prefabs/Ship/TipsSlot";
    //展品类
    public static readonly string exhibit = "Prefabs/Ship/Exhibit";
    //飞行单元
    public static readonly string powerResources = "Prefabs/Ship/Power";
    /// <summary>
    /// Names one asset in the same Prefabs/Ship folder as the entries above. GetNameWithPath on it
    /// gives "PowerLock".
    /// </summary>
    public static readonly string powerLock = "Prefabs/Ship/PowerLock";
    //Unit文件夹
    //左侧单元栏
    public static readonly string shipUIBackground = "Prefabs/Ship/ShipUIBackground";
    //背景Prefab
    public static readonly string unitMod = "Prefabs/UnitMod/";
    /// <summary>
    /// The three background folders share the parent Prefabs/Background/ and differ only in the
    /// last folder, Normal, Battle or History. An asset name appended to each therefore points into
    /// a different folder.
    /// </summary>
    public static readonly string background = "Prefabs/Background/Normal/";
    public static readonly string battleground = "Prefabs/Background/Battle/";
    public static readonly string historyground = "Prefabs/Background/History/";
    /// <summary>
    /// Unlike the three folder prefixes above, this names a single asset directly in
    /// Prefabs/Background.
    /// </summary>
    public static readonly string shipDownGlobleLight2D = "Prefabs/Background/ShipDownGlobleLight2D";


    //特效
    public static readonly string effect = "Prefabs/Effect/";
    /// <summary>
    /// effectUnit, effectTalent and effectBattleEvent are subfolders of the effect prefix, so
    /// effect + "Unit/" equals effectUnit.
    /// </summary>
    public static readonly string effectUnit = "Prefabs/Effect/Unit/";
    public static readonly string effectTalent = "Prefabs/Effect/Talent/";
    public static readonly string effectBattleEvent = "Prefabs/Effect/BattleEvent/";
    /// <summary>
    /// Lives in Prefabs/Effect/LaserPlayer. This is a different folder from Prefabs/Effect/Lasers,
    /// which laserPlayer and laserEnemy below use.
    /// </summary>
    public static readonly string explosionEffect = "Prefabs/Effect/LaserPlayer/LaserExplosionPlayer";
    /// <summary>
    /// A folder prefix for UI effects. The entries after it, up to loadSlotFlying, each name one
    /// asset instead.
    /// </summary>
    public static readonly string uiEffect = "Prefabs/Effect/UI/";
    public static readonly string normalFlyStar = "Prefabs/Effect/NormalFlyStar";//常规星星突进
    public static readonly string warpEffect = "Prefabs/Effect/Warp";//跃迁特效
    public static readonly string warpShieldEffect = "Prefabs/Effect/WarpShield";//跃迁特效
    public static readonly string breakElectric = "Prefabs/Effect/BreakElectric";//飞行单元穿击电效
    public static readonly string warpWave = "Prefabs/Effect/WarpWave";
    /// <summary>
    /// The file is ScreenShockWave, so GetNameWithPath returns "ScreenShockWave", not the field
    /// name.
    /// </summary>
    public static readonly string breakShockWave = "Prefabs/Effect/ScreenShockWave";

    /// <summary>
    /// Sits in an Icon subfolder of Prefabs/Effect, not beside the other effect entries.
    /// </summary>
    public static readonly string activeOff = "Prefabs/Effect/Icon/ActiveOff";//激历效果停用标志
    public static readonly string laserPlayer = "Prefabs/Effect/Lasers/LaserPlayer";//玩家激光
    public static readonly string laserEnemy = "Prefabs/Effect/Lasers/LaserEnemy";//敌人激光
    /// <summary>
    /// collider and colliderEdge are two separate assets, with file names "Collider" and "Edge".
    /// </summary>
    public static readonly string collider = "Prefabs/Effect/Collider";//碰撞
    public static readonly string colliderEdge = "Prefabs/Effect/Edge";//碰撞
    /// <summary>
    /// moveUpShadow and moveDownShadow both live in Prefabs/Effect/Ship and differ only in the Up
    /// or Down ending of the file name.
    /// </summary>
    public static readonly string moveUpShadow = "Prefabs/Effect/Ship/MovingPreviewShadowUp";//向上
    public static readonly string moveDownShadow = "Prefabs/Effect/Ship/MovingPreviewShadowDown";//向下
    /// <summary>
    /// mist, mirror_mark, burning and fireDust all sit inside the effectUnit folder, so effectUnit
    /// + "Mist" gives the same string as mist.
    /// </summary>
    public static readonly string mist = "Prefabs/Effect/Unit/Mist";//战争迷雾
    public static readonly string mirror_mark = "Prefabs/Effect/Unit/Mirror_Mark";//镜子
    public static readonly string burning = "Prefabs/Effect/Unit/BurningToon";//mod4燃烧
    public static readonly string fireDust = "Prefabs/Effect/Unit/FireDust";//mod4火星
    /// <summary>
    /// The three range effects sit side by side in Prefabs/Effect. Their file names add "Error" or
    /// "Self" to RangeEffect.
    /// </summary>
    public static readonly string rangeEffect = "Prefabs/Effect/RangeEffect";//携带范围线
    public static readonly string rangeEffectError = "Prefabs/Effect/RangeEffectError";//错误携带范围线
    public static readonly string rangeEffectSelf = "Prefabs/Effect/RangeEffectSelf";//自身携带范围线
    /// <summary>
    /// Ends in '/', so it is a folder prefix directly under Prefabs/Effect rather than a single
    /// asset.
    /// </summary>
    public static readonly string loadSlotFlying = "Prefabs/Effect/LoadFlyings/";
    #endregion
    #region UI路径
    //Common文件夹
    public static readonly string selectFrame = "UI/Common/SelectFrame";
    /// <summary>
    /// The entries from here to coreInfo all sit in UI/Common, each naming one asset; only the last
    /// part differs.
    /// </summary>
    public static readonly string textTest = "UI/Common/TextTest";
    public static readonly string imageEffect = "UI/Common/ImageEffect";
    public static readonly string textEffect = "UI/Common/TextEffect";
    public static readonly string blurBackground = "UI/Common/UIBackgroundBlur";
    /// <summary>
    /// keyWord and keyWords differ by one letter and point at two different assets.
    /// </summary>
    public static readonly string keyWord = "UI/Common/KeyWord";
    public static readonly string keyWords = "UI/Common/KeyWords";
    public static readonly string KeyWordHoverIntoTutorial = "UI/Common/KeyWordHoverIntoTutorial";
    public static readonly string bannerPhase = "UI/Common/BannerPhase";

    /// <summary>
    /// These panels share UI/Common with the smaller widgets above. Each field's file name matches
    /// its field name apart from capitalisation.
    /// </summary>
    public static readonly string studioPanel = "UI/Common/StudioPanel";
    public static readonly string launcherPanel = "UI/Common/LauncherPanel";
    public static readonly string shipSelectPanel = "UI/Common/ShipSelectPanel";
    public static readonly string tipsPanel = "UI/Common/TipsPanel";
    public static readonly string tipsPanelNoTitle = "UI/Common/TipsPanelNoTitle";
    public static readonly string tipsPanelBasePanel = "UI/Common/TipsPanelBasePanel";
    public static readonly string blockPanel = "UI/Common/BlockPanel";
    public static readonly string loadPanel = "UI/Common/LoadPanel";
    public static readonly string hitPanel = "UI/Common/HitPanel";
    /// <summary>
    /// blockPanel and blockAllPanel are separate assets in the same folder.
    /// </summary>
    public static readonly string blockAllPanel = "UI/Common/BlockAllPanel";
    public static readonly string bannerPanel = "UI/Common/BannerPanel";
    /// <summary>
    /// The two banner slots sit beside bannerPanel and extend its file name with ShieldSlot or
    /// ExchangeSlot.
    /// </summary>
    public static readonly string bannerPanelShieldSlot = "UI/Common/BannerPanelShieldSlot";
    public static readonly string bannerPanelExchangeSlot = "UI/Common/BannerPanelExchangeSlot";
    public static readonly string coreInfo = "UI/Common/CoreInfo";
    //词条
    public static readonly string talentPanel = "UI/Common/TalentPanel";
    /// <summary>
    /// The field name has a trailing underscore, but the value has none and names one asset,
    /// TalentSlot.
    /// </summary>
    public static readonly string talentSlot_ = "UI/Common/TalentSlot";
    public static readonly string talentSlotResult = "UI/Common/TalentSlotResult";
    public static readonly string talentSlotAndDes = "UI/Common/TalentSlotAndDes";
    //舰长
    public static readonly string pilotPanel = "UI/Common/PilotPanel";
    /// <summary>
    /// The pilot entries name single assets in UI/Common. GetNameWithPath on pilotHead gives
    /// "PilotHead".
    /// </summary>
    public static readonly string pilotDicInfoPanel = "UI/Common/PilotDicInfoPanel";
    public static readonly string pilotSelectPanel = "UI/Common/PilotSelectPanel";
    public static readonly string pilotHead = "UI/Common/PilotHead";


    /// <summary>
    /// One asset in UI/Common, like the panels around it.
    /// </summary>
    public static readonly string shipUnlock = "UI/Common/ShipUnlock";

    public static readonly string escPanel = "UI/Common/ESCPanel";

    /// <summary>
    /// dicBasePanel and the two statistics entries are separate assets. Note the statisticDic and
    /// statisticsDic spellings: each field's file name matches its own spelling.
    /// </summary>
    public static readonly string dicBasePanel = "UI/Common/DicBasePanel";
    public static readonly string statisticDicPanel = "UI/Common/StatisticDicPanel";
    public static readonly string statisticsDicSlot = "UI/Common/StatisticsDicSlot";

    /// <summary>
    /// dicPanel, tutorialSumPanel and tutorialDicPanel are three separate assets in UI/Common.
    /// </summary>
    public static readonly string dicPanel = "UI/Common/DicPanel";
    public static readonly string tutorialSumPanel = "UI/Common/TutorialSumPanel";
    public static readonly string tutorialDicPanel = "UI/Common/TutorialDicPanel";
    //键位
    public static readonly string keyRebindPanel = "UI/Common/KeyRebindPanel";

    /// <summary>
    /// commonTips, shipSelectTips and commonTipsCenter are separate assets; only the file name
    /// differs.
    /// </summary>
    public static readonly string commonTips = "UI/Common/CommonTips";
    public static readonly string shipSelectTips = "UI/Common/ShipSelectTips";
    public static readonly string commonTipsCenter = "UI/Common/CommonTipsCenter";

    //工具
    public static readonly string saveDataPanel = "UI/Common/SaveDataPanel";
    /// <summary>
    /// Sits in the same UI/Common folder as saveDataPanel.
    /// </summary>
    public static readonly string saveDataRenamePanel = "UI/Common/SaveDataRenamePanel";

    /// <summary>
    /// One asset in UI/Common.
    /// </summary>
    public static readonly string checkConfirmPanel = "UI/Common/CheckConfirmPanel";
    

    /// <summary>
    /// One asset in UI/Common.
    /// </summary>
    public static readonly string nameListPanel = "UI/Common/NameListPanel";
    //档案馆


    public static readonly string historyPanel = "UI/Common/HistoryPanel";
    /// <summary>
    /// The history entries name single assets in UI/Common whose file names start with History.
    /// </summary>
    public static readonly string historySlot = "UI/Common/HistorySlot";
    public static readonly string historyProcessStatistics = "UI/Common/HistoryProcessStatistics";
    public static readonly string historyBossFight = "UI/Common/HistoryBossFight";

    /// <summary>
    /// One asset in UI/Common, separate from the UI/Tutorial entries further down.
    /// </summary>
    public static readonly string tutorialSlot = "UI/Common/TutorialSlot";

    //成就
    public static readonly string achievementDicPanel = "UI/Common/AchievementDicPanel";
    /// <summary>
    /// One asset in UI/Common, named after its field.
    /// </summary>
    public static readonly string achievementSlot = "UI/Common/AchievementSlot";

    /// <summary>
    /// One asset in UI/Common whose file name repeats the field name.
    /// </summary>
    public static readonly string statisticAndAchievementInfoPanel = "UI/Common/StatisticAndAchievementInfoPanel";


    //图标
    public static readonly string bountyEventIcon = "Sprites/Icon/Bounty/";

    //按钮
    public static readonly string buttonLight = "UI/Button/ButtonLight";

    //TutorialDic
    public static readonly string tutorial_dic_ = "UI/TutorialDic/";

    //Tutorial指引和模仿提示

    public static readonly string tutorial_Arrow = "UI/Tutorial/Arrow";
    /// <summary>
    /// Every entry from here to tutorial_Charge names one asset in UI/Tutorial. Each file name is
    /// "Tutorial_" followed by the part of the field name after "tutorial_".
    /// </summary>
    public static readonly string tutorial_Wanted = "UI/Tutorial/Tutorial_Wanted";
    public static readonly string tutorial_Wanted_2_UnitSet = "UI/Tutorial/Tutorial_Wanted_2_UnitSet";
    public static readonly string tutorial_Wanted_3_TreasureSet = "UI/Tutorial/Tutorial_Wanted_3_TreasureSet";
    public static readonly string tutorial_Battle_01 = "UI/Tutorial/Tutorial_Battle_01";
    public static readonly string tutorial_Battle_02 = "UI/Tutorial/Tutorial_Battle_02";
    /// <summary>
    /// tutorial_Battle_02 and tutorial_Battle_02_1 are two separate assets, not a folder and a
    /// child.
    /// </summary>
    public static readonly string tutorial_Battle_02_1 = "UI/Tutorial/Tutorial_Battle_02_1";
    public static readonly string tutorial_Battle_03 = "UI/Tutorial/Tutorial_Battle_03";
    public static readonly string tutorial_Unit = "UI/Tutorial/Tutorial_Unit";
    public static readonly string tutorial_Treasure = "UI/Tutorial/Tutorial_Treasure";
    public static readonly string tutorial_Dir = "UI/Tutorial/Tutorial_Dir";
    public static readonly string tutorial_UseUnit = "UI/Tutorial/Tutorial_UseUnit";
    public static readonly string tutorial_Vacation = "UI/Tutorial/Tutorial_Vacation";
    public static readonly string tutorial_Bountyevent = "UI/Tutorial/Tutorial_Bountyevent";
    public static readonly string tutorial_CorePanel = "UI/Tutorial/Tutorial_CorePanel";
    public static readonly string tutorial_EnemyNotice = "UI/Tutorial/Tutorial_EnemyNotice";
    public static readonly string tutorial_Re = "UI/Tutorial/Tutorial_Re";
    public static readonly string tutorial_EnemyBreak = "UI/Tutorial/Tutorial_EnemyBreak";
    public static readonly string tutorial_UpgradePreview = "UI/Tutorial/Tutorial_UpgradePreview";
    public static readonly string tutorial_Exchange = "UI/Tutorial/Tutorial_Exchange";
    public static readonly string tutorial_SmallPushOverNine = "UI/Tutorial/Tutorial_SmallPushOverNine";
    public static readonly string tutorial_RandomPilot = "UI/Tutorial/Tutorial_RandomPilot";
    /// <summary>
    /// A separate asset from tutorial_RandomPilot; its file name only adds "2nd".
    /// </summary>
    public static readonly string tutorial_RandomPilot2nd = "UI/Tutorial/Tutorial_RandomPilot2nd";
    public static readonly string tutorial_PowerAdded = "UI/Tutorial/Tutorial_PowerAdded";
    public static readonly string tutorial_Overclock = "UI/Tutorial/Tutorial_Overclock";
    public static readonly string tutorial_Triangle = "UI/Tutorial/Tutorial_Triangle";
    public static readonly string tutorial_Use = "UI/Tutorial/Tutorial_Use";
    public static readonly string tutorial_LoadFull = "UI/Tutorial/Tutorial_LoadFull";
    public static readonly string tutorial_Charge = "UI/Tutorial/Tutorial_Charge";
    //Wanted文件夹
    //    WantedActions
    public static readonly string corePanel = "UI/Wanted/CorePanel";
    /// <summary>
    /// The Wanted entries each name one asset in UI/Wanted, the same folder that corePanel uses.
    /// </summary>
    public static readonly string encounterEventPanel = "UI/Wanted/EncounterEventPanel";
    public static readonly string wantedPanel = "UI/Wanted/WantedPanel";
    /// <summary>
    /// One asset in UI/Wanted.
    /// </summary>
    public static readonly string testTimerPanel = "UI/Wanted/TestTimerPanel";
    public static readonly string wantedProcessChangePanel = "UI/Wanted/WantedProcessChangePanel";
    /// <summary>
    /// A separate asset from wantedProcessChangePanel in the same folder; the two file names differ
    /// only at the end.
    /// </summary>
    public static readonly string wantedProcessChangeInfo = "UI/Wanted/WantedProcessChangeInfo";
    public static readonly string rewardTag = "UI/Wanted/RewardTag";
    public static readonly string bountyPanel = "UI/Wanted/BountyPanel";
    /// <summary>
    /// The three processOver entries are separate assets whose file names start with ProcessOver.
    /// </summary>
    public static readonly string processOverPanel = "UI/Wanted/ProcessOverPanel";
    public static readonly string processOverUnlockPanel = "UI/Wanted/ProcessOverUnlockPanel";
    public static readonly string processOverEnemyWanted = "UI/Wanted/ProcessOverEnemyWanted";
    //    Vacation
    public static readonly string vacationEventPanel = "UI/Wanted/VacationEventPanel";
    /// <summary>
    /// The file is VacationButton, without the field name's "Panel", so GetNameWithPath returns
    /// "VacationButton".
    /// </summary>
    public static readonly string vacationButtonPanel = "UI/Wanted/VacationButton";
    public static readonly string bountyEventPanel = "UI/Wanted/BountyEventPanel";
    public static readonly string vacationBountyEventButton = "UI/Wanted/VacationBountyEventButton";
    public static readonly string pilotHoverInfoPanel = "UI/Wanted/PilotHoverInfoPanel";
    /// <summary>
    /// Ends partway through a file name in the VacationMaps subfolder. It is a prefix that needs
    /// more characters appended before it names an asset.
    /// </summary>
    public static readonly string vacationMap_ = "UI/Wanted/VacationMaps/VacationMap_";
    /// <summary>
    /// One asset in UI/Wanted whose file name repeats the field name.
    /// </summary>
    public static readonly string vacationShipImageDot = "UI/Wanted/VacationShipImageDot";
    //Inventory文件夹
    //    InventoryActions
    public static readonly string dragImage = "UI/Inventory/DragImage";
    /// <summary>
    /// The Inventory entries each name one asset in UI/Inventory.
    /// </summary>
    public static readonly string selectedMark = "UI/Inventory/SelectedMark";
    public static readonly string selectUnitPanel = "UI/Inventory/SelectUnitPanel";
    public static readonly string changeUnitPanel = "UI/Inventory/ChangeUnitPanel";
    public static readonly string treasurePanel = "UI/Inventory/TreasurePanel";
    public static readonly string choicePanel = "UI/Inventory/ChoicePanel";
    public static readonly string shopPanel = "UI/Inventory/ShopPanel";
    public static readonly string inventoryPanel = "UI/Inventory/InventoryPanel";
    /// <summary>
    /// One asset in UI/Inventory.
    /// </summary>
    public static readonly string loadLimitSlot = "UI/Inventory/LoadLimitSlot";
    //Logue文件夹
    //    LogueActions
    public static readonly string monologuePanel = "UI/Logue/MonologuePanel";
    /// <summary>
    /// One asset in UI/Logue, beside monologuePanel.
    /// </summary>
    public static readonly string monologue = "UI/Logue/Monologue";

    //Item文件夹
    //    ItemActions
    public static readonly string itemCell = "UI/Item/ItemCell";
    /// <summary>
    /// The Item entries each name one asset in UI/Item.
    /// </summary>
    public static readonly string itemTreasureCell = "UI/Item/ItemTreasureCell";
    public static readonly string itemTalentCell = "UI/Item/ItemTalentCell";
    public static readonly string treasureCell = "UI/Item/TreasureCell";
    public static readonly string showCasePowerText = "UI/Item/ShowCasePowerText";
    /// <summary>
    /// The file name here is ItemCell_small.
    /// </summary>
    public static readonly string itemCellsamll = "UI/Item/ItemCell_small";
    public static readonly string unitCell = "UI/Item/UnitCell";
    public static readonly string priceTag = "UI/Item/PriceTag";
    public static readonly string bountyCell = "UI/Item/BountyCell";
    public static readonly string bountyUnitCell = "UI/Item/BountyUnitCell";
    /// <summary>
    /// itemPowerEmpty, itemPower and itemPowerColor are three separate assets whose file names all
    /// start with ItemPower.
    /// </summary>
    public static readonly string itemPowerEmpty = "UI/Item/ItemPowerEmpty";
    public static readonly string itemPower = "UI/Item/ItemPower";
    public static readonly string itemPowerColor = "UI/Item/ItemPowerColor";
    /// <summary>
    /// The ItemTips entries are separate assets in UI/Item. Their file names extend ItemTips or
    /// ItemTipsPanel.
    /// </summary>
    public static readonly string itemTipsPanel = "UI/Item/ItemTipsPanel";
    public static readonly string itemTipsPanelEvent = "UI/Item/ItemTipsPanelEvent";
    public static readonly string itemTips = "UI/Item/ItemTips";
    public static readonly string itemTipsCommon = "UI/Item/ItemTipsCommon";
    public static readonly string itemTipsTalent = "UI/Item/ItemTipsTalent";
    public static readonly string itemTipsTalentRandom = "UI/Item/ItemTipsTalentRandom";
    public static readonly string itemTipsAchievement = "UI/Item/ItemTipsAchievement";
    public static readonly string itemUnitSlot = "UI/Item/ItemUnitSlot";
    /// <summary>
    /// The file is PreviewPower, with its words in the reverse order of the field name;
    /// powerPreviewOverNum does the same with PreviewPowerOverNum.
    /// </summary>
    public static readonly string powerPreview = "UI/Item/PreviewPower";
    public static readonly string powerPreviewOverNum = "UI/Item/PreviewPowerOverNum";
    public static readonly string powerOrderShowNum = "UI/Item/PowerOrderShowNum";
    //Battle文件夹
    //    BattleActions
    public static readonly string powerPostionHolder = "UI/Battle/PowerPostionHolder";
    /// <summary>
    /// The flow entries each name one asset in UI/Battle, and each file name ends in Flow.
    /// </summary>
    public static readonly string damageFlow = "UI/Battle/DamageFlow";
    public static readonly string healFlow = "UI/Battle/HealFlow";
    public static readonly string textFlow = "UI/Battle/TextFlow";
    public static readonly string breakTextFlow = "UI/Battle/BreakTextFlow";
    public static readonly string shieldFlow = "UI/Battle/ShieldFlow";
    public static readonly string moveFlow = "UI/Battle/MoveFlow";
    public static readonly string exchangeFlow = "UI/Battle/ExchangeFlow";
    public static readonly string textFlowSpecial = "UI/Battle/TextFlowSpecial";
    /// <summary>
    /// worldText and worldTextResult are separate assets in UI/Battle.
    /// </summary>
    public static readonly string worldText = "UI/Battle/WorldText";
    public static readonly string worldTextResult = "UI/Battle/WorldTextResult";
    public static readonly string battlePanel = "UI/Battle/BattlePanel";
    /// <summary>
    /// The file is HPBarPanel, so GetNameWithPath returns "HPBarPanel", not the field name.
    /// </summary>
    public static readonly string shipHPBarPanel = "UI/Battle/HPBarPanel";

    /// <summary>
    /// The cell entries each name one asset in UI/Battle.
    /// </summary>
    public static readonly string breakCell = "UI/Battle/BreakCell";
    public static readonly string noticeCell = "UI/Battle/NoticeCell";
    public static readonly string exchangeCellBase = "UI/Battle/ExchangeCellBase";
    public static readonly string exchangeCell = "UI/Battle/ExchangeCell";
    /// <summary>
    /// The files are ShipBaseMoveCell and ShipEnemyMoveCell, which differ from the field names.
    /// </summary>
    public static readonly string moveCell = "UI/Battle/ShipBaseMoveCell";
    public static readonly string moveCellEnemy = "UI/Battle/ShipEnemyMoveCell";

    /// <summary>
    /// One asset in UI/Battle.
    /// </summary>
    public static readonly string monsterYell = "UI/Battle/MonsterYell";
    public static readonly string shipDirPanel = "UI/Battle/ShipDirPanel";
    public static readonly string shipMessagePanel = "UI/Battle/ShipMessagePanel";
    public static readonly string shipMessageHoverPanel = "UI/Battle/ShipMessageHoverPanel";
    public static readonly string shipTipsPanel = "UI/Battle/ShipTipsPanel";
    /// <summary>
    /// battleTipsWin and battleTipsLose are separate assets that differ only in the last word of
    /// the file name.
    /// </summary>
    public static readonly string battleTipsWin = "UI/Battle/BattleTipsWin";
    public static readonly string battleTipsLose = "UI/Battle/BattleTipsLose";
    /// <summary>
    /// battleEnemyTurn and battlePlayerTurn are separate assets in UI/Battle.
    /// </summary>
    public static readonly string battleEnemyTurn = "UI/Battle/BattleEnemyTurn";
    public static readonly string battlePlayerTurn = "UI/Battle/BattlePlayerTurn";


    //脚本
    //事件
    public static readonly string optionContents = "Scprits/EncounterEvent/OptionContents/";





    #endregion
    #region 材质路径
    //Material文件下我对着名字分文件夹，方便管理
    public static readonly string dissvoleRamp = "Material/Common/DissvoleRamp_Unit";



    /// <summary>
    /// outlineUI pairs with outline, and outlineWhiteUI pairs with outlineWhite. outlineOringe has
    /// no UI entry here.
    /// </summary>
    public static readonly string outlineUI = "Material/Outline/2DOutlineUI";
    public static readonly string outlineWhiteUI = "Material/Outline/2DOutlineWhiteUI";
    public static readonly string outline = "Material/Outline/2DOutline";
    public static readonly string outlineWhite = "Material/Outline/2DOutlineWhite";
    public static readonly string outlineOringe = "Material/Outline/2DOutlineOringe";
    //单元图标描边（无槽状态）
    public static readonly string outlineUnitUI = "Material/Outline/Unit/2DOutlineUnitUI";
    /// <summary>
    /// Lives in Material/Outline/Unit. Each of the seven entries in this group has a counterpart
    /// below in UnitNoSlot whose file name adds "_NoSlot".
    /// </summary>
    public static readonly string outlineUnit = "Material/Outline/Unit/2DOutlineUnit";
    public static readonly string outlineUnitOringe = "Material/Outline/Unit/2DOutlineUnitOringe";
    public static readonly string outlineUnitOringeLighter = "Material/Outline/Unit/2DOutlineUnitOringeLighter";
    public static readonly string outlineUnitEquiptBlue = "Material/Outline/Unit/2DOutlineUnitEquiptBlue";
    public static readonly string outlineUnitEquiptRed = "Material/Outline/Unit/2DOutlineUnitEquiptRed";
    public static readonly string outlineUnitEquiptYellow = "Material/Outline/Unit/2DOutlineUnitEquiptYellow";

    //单元图标描边（有槽状态）

    public static readonly string outlineUnitUINoSlot = "Material/Outline/UnitNoSlot/2DOutlineUnitUI_NoSlot";
    /// <summary>
    /// Same file name as outlineUnit with "_NoSlot" appended, in the UnitNoSlot folder.
    /// </summary>
    public static readonly string outlineUnitNoSlot = "Material/Outline/UnitNoSlot/2DOutlineUnit_NoSlot";
    public static readonly string outlineUnitOringeNoSlot = "Material/Outline/UnitNoSlot/2DOutlineUnitOringe_NoSlot";
    /// <summary>
    /// The field and its value are split over two lines; the value is one string.
    /// </summary>
    public static readonly string outlineUnitOringeLighterNoSlot =
        "Material/Outline/UnitNoSlot/2DOutlineUnitOringeLighter_NoSlot";
    public static readonly string outlineUnitEquiptBlueNoSlot = "Material/Outline/UnitNoSlot/2DOutlineUnitEquiptBlue_NoSlot";
    public static readonly string outlineUnitEquiptRedNoSlot = "Material/Outline/UnitNoSlot/2DOutlineUnitEquiptRed_NoSlot";
    public static readonly string outlineUnitEquiptYellowNoSlot =
        "Material/Outline/UnitNoSlot/2DOutlineUnitEquiptYellow_NoSlot";

    /// <summary>
    /// lit, unlit and oriColor sit in Material/Light, alongside the HDR light materials.
    /// </summary>
    public static readonly string lit = "Material/Light/Lit";
    public static readonly string unlit = "Material/Light/Unlit";
    public static readonly string oriColor = "Material/Light/OriColor";
    /// <summary>
    /// hdrLight_1, hdrLight_1_5 and hdrLight_2 are three separate assets. Each file name repeats
    /// its field's suffix after HDRLight.
    /// </summary>
    public static readonly string hdrLight_1 = "Material/Light/HDRLight_1";
    public static readonly string hdrLight_1_5 = "Material/Light/HDRLight_1_5";
    public static readonly string hdrLight_2 = "Material/Light/HDRLight_2";
    /// <summary>
    /// The file is HDRLightIntensity, not a name built from the field.
    /// </summary>
    public static readonly string hdrPowerIntensity = "Material/Light/HDRLightIntensity";
    public static readonly string translucence = "Material/Light/Translucence";

    /// <summary>
    /// The four dissolve materials sit in Material/Ship and differ only in the file name.
    /// </summary>
    public static readonly string dissvole = "Material/Ship/Dissvole";
    public static readonly string dissvole_WorldSpace = "Material/Ship/Dissvole_WorldSpace";
    public static readonly string dissvole_Ship = "Material/Ship/DissvoleShip";
    public static readonly string dissvole_ShipRamp = "Material/Ship/DissvoleRampWorldSpace_Ship";
    /// <summary>
    /// laserMaterial, laserToonMaterial and laserToonOutMaterial are separate assets whose file
    /// names start with Laser.
    /// </summary>
    public static readonly string laserMaterial = "Material/Ship/Laser";
    public static readonly string laserToonMaterial = "Material/Ship/LaserToon";
    public static readonly string laserToonOutMaterial = "Material/Ship/LaserToonOut";
    /// <summary>
    /// Ends in "Power_" rather than a separator, so it is a file-name prefix: more characters must
    /// be appended to name one material. powerCat and powerCatPaw below have the same form.
    /// </summary>
    public static readonly string power = "Material/Ship/Power_";
    public static readonly string powerCat = "Material/Ship/PowerCat_";
    public static readonly string powerCatPaw = "Material/Ship/PowerCatPaw_";
    /// <summary>
    /// One material in Material/Ship.
    /// </summary>
    public static readonly string slotglow = "Material/Ship/SlotGlow";
    /// <summary>
    /// The file is WarpSpeed.
    /// </summary>
    public static readonly string warpMaterial = "Material/Ship/WarpSpeed";
    public static readonly string shockWaveSpriteMaterial = "Material/Ship/ShockWaveSprite";

    /// <summary>
    /// One material in Material/Unit.
    /// </summary>
    public static readonly string createUnit_Builder = "Material/Unit/CreateUnit_Builder";
    /// <summary>
    /// The file is UnitDestroyPreview, with words in a different order from the field name.
    /// </summary>
    public static readonly string destroyUnitPreview = "Material/Unit/UnitDestroyPreview";

    /// <summary>
    /// The three treasure outline materials are white, blue and purple. They sit in
    /// Material/Outline, the same folder as the plain outlines.
    /// </summary>
    public static readonly string outlineTreasureWhite = "Material/Outline/2DOutlineUITreasureWhite";
    public static readonly string outlineTreasureBlue = "Material/Outline/2DOutlineUITreasureBlue";
    public static readonly string outlineTreasurePurple = "Material/Outline/2DOutlineUITreasurePurple";
    //单元引导
    public static readonly string colorReset_TreasureHover = "Material/ColorReset/ColorReset_Treasure";
    /// <summary>
    /// treasureWhite, treasureBlue and treasurePurple sit in Material/ColorReset, the same folder
    /// as colorReset_TreasureHover. They use the same three colours as the treasure outlines above.
    /// </summary>
    public static readonly string treasureWhite = "Material/ColorReset/TreasureWhite";
    public static readonly string treasureBlue = "Material/ColorReset/TreasureBlue";
    public static readonly string treasurePurple = "Material/ColorReset/TreasurePurple";
    #endregion
    #region 图片资源加载路径
    /// <summary>
    /// alpha and backgroundslot are full paths inside Sprites/Common, the folder that spriteCommon
    /// names, so spriteCommon + "alpha" equals alpha.
    /// </summary>
    public static readonly string alpha = "Sprites/Common/alpha";
    public static readonly string backgroundslot = "Sprites/Common/slot_background";
    //普通
    public static readonly string spriteCommon = "Sprites/Common/";
    //主角图
    public static readonly string spriteUnits = "Sprites/Units/";
    //存放大部分UI资源
    public static readonly string spriteUI = "Sprites/UI/";
    //遇敌右侧图标
    public static readonly string eventTags = "Sprites/EventTags/";

    /// <summary>
    /// All five icon entries end in '/' and share Sprites/Icon/, the same parent as
    /// bountyEventIcon.
    /// </summary>
    public static readonly string iconCommon = "Sprites/Icon/Common/";
    public static readonly string iconOther = "Sprites/Icon/Other/";
    public static readonly string iconEffect = "Sprites/Icon/Effect/";
    public static readonly string iconTalent = "Sprites/Icon/Talent/";
    public static readonly string iconBattleEvent = "Sprites/Icon/BattleEvent/";

    //星星进度条
    public static readonly string vacationStar_ = "Sprites/UI/UI_vacation_star/star";
    //赏金船
    public static readonly string spriteWanted = "Sprites/Ships/";
    //成就
    public static readonly string spriteAchievement = "Sprites/Achievement/";
    //舰长
    public static readonly string pilotDefaultHead = "Sprites/Head/pilot_random";

    //高亮
    public static readonly string hover = "Sprites/UI/UI_panel_hover";
    /// <summary>
    /// hover, hover_small2 and hover_unit name sprites in the spriteUI folder, so spriteUI +
    /// "UI_panel_hover" equals hover.
    /// </summary>
    public static readonly string hover_small2 = "Sprites/UI/UI_panel_hover_no_frame";
    public static readonly string hover_unit = "Sprites/UI/UI_panel_hover_unit";

    #endregion 







}
