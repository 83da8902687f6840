/*
 * Runs one ship-versus-ship battle as a singleton. InitBattleGrid builds two row grids on either
 * side of a central result column, spawns both ships, flies them in, and then starts the turn
 * coroutine chain. That chain runs BattleBegin, the enemy turn phases and the player turn setup,
 * then stops at PlayerTurn until EndTurn starts the resolution chain (PlayerTurnEnd, TurnCaculate,
 * TurnCaculateEnd), which loops back to the enemy turn; the running chain is kept in enumerator so
 * it can be stopped. Each frame LateUpdate rebuilds battleResultInfos, one entry per battle-grid
 * row pairing the player's and enemy's line power, and TurnCaculate turns those entries into
 * lasers, damage and break counts. A downed or surrendering ship goes through ShipDownHandler,
 * which clears the battle and fires the end callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using Utils;

public class BattleManager : Singleton<BattleManager>
{
    /// <summary>
    /// Placeholder size only; InitBattleGrid overwrites both axes before building the grids.
    /// </summary>
    private Vector2Int gridScale = new Vector2Int(9, 9);
    /// <summary>
    /// Horizontal gap, in cells, between each grid's inner edge and the world origin; the result
    /// column sits in this gap.
    /// </summary>
    private float gridSpace = 1.5f;
    private float cellSize = 1f;
    /// <summary>
    /// Keyed by battle-grid row plus the current grid offset. The rows are rebuilt in
    /// CaculateUpdater, read in TurnCaculate, and emptied by RecreateBattleMessage and
    /// BattleEndClear.
    /// </summary>
    public Dictionary<int, BattleResultInfo> battleResultInfos { get; private set; } =
        new Dictionary<int, BattleResultInfo>();

    /// <summary>
    /// Scratch list of keys to drop after RefreshResultPower walks the dictionary, because a
    /// Dictionary cannot be changed while it is being enumerated.
    /// </summary>
    private List<int> battleResultInfosClearer = new List<int>();
    public GridMap<int> battlePlayerGrid { get; private set; }
    public GridMap<int> battleEnemyGrid { get; private set; }

    /// <summary>
    /// Rows the player grid has been shifted this turn through AdjustPlaperGridPosition.
    /// RestThePostion moves everything back by this amount, and RecreateBattleMessage zeroes it.
    /// </summary>
    public int battlePlayerGridOffest { get; private set; }
    public int battleEnemyGridOffest { get; private set; }

    public PlayerShipController playerShip { get; private set; }
    public EnemyShipController enemyShip { get; private set; }

    /// <summary>
    /// Starts at BattleEnd, so UpdateInfo and CaculateUpdater do nothing and ShipDownHandler
    /// returns early before the first battle begins.
    /// </summary>
    public TurnStatus turnStatus { get; private set; } = TurnStatus.BattleEnd;

    /// <summary>
    /// Holds the coroutine currently driving the turn flow, so BattleEndStopCoroutine can stop it.
    /// It is replaced when the tween that flies the ships in completes and again in each EndTurn.
    /// </summary>
    public IEnumerator enumerator;

    /// <summary>
    /// Bottom of the central result column, at x = 0 and the same y as both grids' origins; result
    /// text and collider positions are measured from here.
    /// </summary>
    public Vector3 resultPositionOrigion;
    public GameObject textMeshContainer;
    /// <summary>
    /// Pools of text meshes handed to BattleResultInfo.ShowTextMesh. RecreateBattleMessage only
    /// deactivates them, so they are reused across turns and battles.
    /// </summary>
    private List<TextMeshPro> resultTexts = new List<TextMeshPro>();
    private List<TextMeshPro> playerTexts = new List<TextMeshPro>();
    private List<TextMeshPro> enemyTexts = new List<TextMeshPro>();

    private int round_ = 1;

    public int round
    {
        get => round_;
        // Plays the round text effect only when the value actually changes and the battle panel
        // exists. The assignment in InitBattleGrid of a new battle therefore animates only if the
        // previous battle ended on a later round.
        set
        {
            var battlePanel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);
            if (battlePanel != null && round_ != value)
            {
                Singleton<UIManager>.Instance()
                    .TextEffectIn(battlePanel.round.gameObject, 2f, 0.5f);
            }

            round_ = value;
        }
    }

    /// <summary>
    /// Camera position used outside battle; originVector drops it 0.75 units while a battle runs.
    /// </summary>
    private Vector3 originOutVector = new Vector3(0f, 0f, -10f);
    private Vector3 originVector = new Vector3(0f, -0.75f, -10f);

    /// <summary>
    /// The player ship's currentMove captured when PlayerTurn starts.
    /// </summary>
    public int turnStartMoveCount;
    public EnemyType enemyType;

    private Action panelCallBack;
    private Action<ShipController, EnemyType> endCallBack;
    private List<LaserColliderController> boxCollider2Ds = new List<LaserColliderController>();
    /// <summary>
    /// Pool of collider objects created under boxFather and reused each turn; boxCollider2Ds holds
    /// only those placed during the current resolution.
    /// </summary>
    private List<LaserColliderController> boxCollider2DsCache = new List<LaserColliderController>();
    /// <summary>
    /// The two edge colliders at x = -15 and x = 15, created on the first battle and then only
    /// toggled active.
    /// </summary>
    private List<GameObject> leftAndRightCollider = new List<GameObject>();

    private GameObject boxFather;
    private Camera camera;

    /// <summary>
    /// Shared out-target for GetPlayerLine and GetEnemyLine inside the grid-power loops.
    /// </summary>
    private int line = -1;

    public void InitBattleGrid(
        PlayerShipData playerShipData,
        EnemyShipData enemyShipData,
        int battleEventID = 0,
        Action panelCallBack = null,
        Action<ShipController, EnemyType> endCallBack = null)
    {
        // The round is reset to 1, so BattleBegin sends the enemy first unless something sets
        // round to 0 before its check.
        round = 1;
        PowerController.lastLoad = null;

        camera = Camera.main;
        // The camera starts 20% zoomed out and eases to the normal size over one second; the tween
        // writes the local value into orthographicSize on every update.
        var cameraSize = Define.CameraSize() * 1.2f;
        DOTween.To(() => cameraSize, end => cameraSize = end, Define.CameraSize(), 1f)
            .SetEase(Ease.Linear)
            .OnUpdate(() => { camera.orthographicSize = cameraSize; });

        Singleton<BackgroundManager>.Instance().LoadBattleground(enemyShipData.dataShip.BackgroundPath);
        if (enemyShipData.enemyType == EnemyType.Boss)
        {
            Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "Battle_BOSS1", 0f);
        }
        else
        {
            // Non-boss battles pick one of the two battle tracks with equal chance; the first of
            // them has a separate intro clip and loop clip.
            if (UtilsClass.SystemRandom(0, 2) == 0)
            {
                Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "BGM_battle_introloop", 0f,
                    FilePath.music + "BGM_battle_loop");
            }
            else
            {
                Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "BGM_battle_2", 0f);
            }
        }

        battleOver = false;
        inBattle = true;

        // Each grid axis takes the parity of the player ship's size: an even size gives 8 cells
        // and an odd size gives 9. For example, a ship 4 wide and 5 tall gets an 8 by 9 grid.
        if (playerShipData.shipSize.y % 2 == 0)
        {
            gridScale.y = 8;
        }
        else
        {
            gridScale.y = 9;
        }

        if (playerShipData.shipSize.x % 2 == 0)
        {
            gridScale.x = 8;
        }
        else
        {
            gridScale.x = 9;
        }

        camera.transform.position = originVector;

        // The player grid lies left of the gap and the enemy grid right of it, both centred
        // vertically. For a 9 by 9 grid the player origin is (-10.5, -4.5, 0) and the enemy origin
        // is (1.5, -4.5, 0).
        battlePlayerGrid = new GridMap<int>(gridScale.x, gridScale.y, cellSize,
            new Vector3(-gridScale.x - gridSpace, -gridScale.y * 0.5f, 0) * cellSize,
            (grid, coor) => { return 0; });
        battleEnemyGrid = new GridMap<int>(gridScale.x, gridScale.y, cellSize,
            new Vector3(gridSpace, -gridScale.y * 0.5f, 0) * cellSize,
            (grid, coor) => { return 0; });

        resultPositionOrigion = new Vector3(0, -gridScale.y * 0.5f, 0f) * cellSize;

        // Zeroes the grid offsets and empties the result entries and texts left over from any
        // earlier battle.
        RecreateBattleMessage();

        Singleton<PowerManager>.Instance().Init();

        Singleton<UIManager>.Instance().ShowPanel<BattlePanel>(FilePath.battlePanel, UI_Layer.Bottom, null, false);

        // Distance each ship starts outside its final spot before the fly-in tweens bring it back.
        var gap = 7f;
        if (playerShipData.shipType == ShipType.Exchange)
        {
            playerShip = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipResources)
                .AddComponent<PlayerExchangeShipController>();
        }
        else
        {
            playerShip = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipResources)
                .AddComponent<PlayerShipController>();
        }

        // Both ships are placed at their grid's middle cell. For 9 cells that is cell 4; for 8
        // cells it is cell 4 as well, because (int)(8 * 0.5) is 4.
        var player = battlePlayerGrid.GetWorldPosition((int)(gridScale.x * 0.5f), (int)(gridScale.y * 0.5f));
        playerShip.name = playerShipData.dataShip.Name;
        playerShip.transform.position = player;
        enemyShip = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipResources)
            .AddComponent<EnemyShipController>();
        var enemy = battleEnemyGrid.GetWorldPosition((int)(gridScale.x * 0.5f), (int)(gridScale.y * 0.5f));
        enemyShip.name = enemyShipData.dataShip.Name;
        enemyShip.transform.position = enemy;
        this.enemyType = enemyShipData.enemyType;
        // The ships are initialized at their final positions, and only afterwards pushed out by
        // gap for the entrance animation.
        playerShip.InitController(playerShipData);
        enemyShip.InitController(enemyShipData);

        playerShip.transform.position = player - new Vector3(gap, 0, 0);
        enemyShip.transform.position = enemy + new Vector3(gap, 0, 0);

        foreach (var treasure in Singleton<ItemManager>.Instance().treasures)
        {
            if (treasure.skill != null)
            {
                treasure.skill.OnInitController(playerShip);
            }
        }

        // Pilot talent skills are attached only while a wanted process exists, whereas treasure
        // skills always are.
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            foreach (var talentSkill in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
            {
                if (talentSkill != null)
                {
                    talentSkill.OnInitController(playerShip);
                }
            }
        }

        // Every unit skill on both ships gets its property initialization once the ships and all
        // attached skills are in place.
        foreach (var shipUnitController in playerShip.shipUnitControllers)
        {
            shipUnitController.skill.OnInitProperty(false);
        }

        foreach (var shipUnitController in enemyShip.shipUnitControllers)
        {
            shipUnitController.skill.OnInitProperty(false);
        }


        // An event ID of 0 means no battle event. A nonzero ID whose data lookup returns null is
        // skipped in the same way.
        if (battleEventID != 0)
        {
            var eventData = DataBattleEventManager.Instance().GetDataByID(battleEventID);
            if (eventData != null)
            {
                eventSkill = BattleEventSkill.AddBattleEventSkill(eventData, playerShip.shipData, playerShip);
            }
        }


        this.panelCallBack = panelCallBack;
        this.endCallBack = endCallBack;

        // battleInit fires before the ships arrive, and the turn chain starts only from the enemy
        // tween's OnComplete; both tweens last one second.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.battleInit);

        playerShip.transform.DOMove(player, 1f);
        enemyShip.transform.DOMove(enemy, 1f).OnComplete(() =>
        {
            enumerator = BattleBegin();
            Singleton<MonoManager>.Instance().StartCoroutine(enumerator);
        });

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Battle/Battle_Begin", false, null, true);

        if (leftAndRightCollider.Count == 0)
        {
            var g1 = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.colliderEdge);
            var g2 = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.colliderEdge);
            g1.name = "Edge";
            g2.name = "Edge";
            g1.transform.position = new Vector3(-15f, 0f, 0f);
            g2.transform.position = new Vector3(15f, 0f, 0f);
            leftAndRightCollider.Add(g1);
            leftAndRightCollider.Add(g2);
        }

        // The edges are turned back on at every battle start because BattleEndClear deactivates
        // them.
        foreach (var obj in leftAndRightCollider)
        {
            obj.gameObject.SetActive(true);
        }

        // Registers the per-frame recompute; BattleEndClear removes it again.
        Singleton<MonoManager>.Instance().AddLateUpdateListener(LateUpdate);

        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.commonTips);

        // boxFather is created once and kept as the parent of the pooled collider objects.
        if (boxFather == null)
        {
            boxFather = new GameObject();
            boxFather.name = "BoxFather";
            boxFather.transform.position = Vector3.zero;
        }

        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        Singleton<UIManager>.Instance().HidePanel(FilePath.shipTipsPanel);
    }

    /// <summary>
    /// Runs every frame during a battle. It recomputes line results through UpdateInfo, which is
    /// itself gated by battleOver, inBattle and turnStatus, then asks text displays to refresh.
    /// </summary>
    private void LateUpdate()
    {
        UpdateInfo();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshText);
    }

    /// <summary>
    /// Moves the player grid through SetGridWorldPosition and records the shift; the result keys
    /// built afterwards include this offset.
    /// </summary>
    public void AdjustPlaperGridPosition(int y)
    {
        battlePlayerGrid.SetGridWorldPosition(0, y);
        battlePlayerGridOffest += y;
    }

    public void AdjustEnemyGridPosition(int y)
    {
        battleEnemyGrid.SetGridWorldPosition(0, y);
        battleEnemyGridOffest += y;
    }

    /// <summary>
    /// Start of the turn chain. It optionally shows the event panel, checks for surrender, then
    /// fires the six battle-start events, twice when doubleStart is set.
    /// </summary>
    IEnumerator BattleBegin()
    {
        turnStatus = TurnStatus.BattleStart;

        if (eventSkill != null)
        {
            var wait = eventSkill.ShowPanel();
            yield return StaticTool.WaitForSeconds(wait);
        }

        Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPreBefore);

        // A surrendering enemy ends the battle before any turn: it yells, waits yellTime, and
        // hands the enemy to ShipDownHandler.
        if (enemyShip.AIController.surrender)
        {
            enemyShip.AIController.YellSurrender();
            yield return StaticTool.WaitForSeconds(Define.yellTime);
            ShipDownHandler(Singleton<BattleManager>.Instance().enemyShip);
            yield break;
        }

        Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPre);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStart);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEnd);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEndAfter);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEndAfterOver);

        if (Define.defineValue.doubleStart)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPreBefore);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartPre);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStart);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEnd);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEndAfter);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.battleStartEndAfterOver);
        }

        yield return StaticTool.WaitForSeconds(0.5f);
        enemyShip.AIController.YellStart();
        yield return StaticTool.WaitForSeconds(0.5f);

        // round is 1 after InitBattleGrid, so this normally continues with the enemy turn; round 0
        // starts with the player instead.
        if (round == 0)
        {
            yield return PlayerTurnPre();
        }
        else
        {
            yield return EnemyTurnPre();
        }
    }

    /// <summary>
    /// Every phase returns early once battleOver is set, so a death during resolution stops the
    /// chain at its next step.
    /// </summary>
    IEnumerator EnemyTurnPre()
    {
        if (battleOver)
        {
            yield break;
        }

        if (enemyShip.breakSystem != null)
        {
            enemyShip.breakSystem.BreakRecover();
        }

        turnStatus = TurnStatus.EnemyTurnPre;

        Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnInit);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnPre);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnPreAfter);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnCount);

        // Surrender is checked again after the enemy pre-turn events, so effects triggered by
        // those events can still cause it.
        if (enemyShip.AIController.surrender)
        {
            enemyShip.AIController.YellSurrender();
            yield return StaticTool.WaitForSeconds(Define.yellTime);
            ShipDownHandler(Singleton<BattleManager>.Instance().enemyShip);
            yield break;
        }

        yield return EnemyTurn();
    }

    IEnumerator EnemyTurn()
    {
        if (battleOver)
        {
            yield break;
        }

        // Besides battleOver, this phase also stops when the battle has already been torn down by
        // BattleEndStopCoroutine.
        if (turnStatus == TurnStatus.BattleEnd)
        {
            yield break;
        }

        turnStatus = TurnStatus.EnemyTurn;

        Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurn);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnAfter);

        // The enemy AI sequence runs to completion inside this coroutine before the enemy turn
        // ends.
        yield return enemyShip.AISequence.SequenceStartCo();

        yield return EnemyTurnEnd();
    }

    IEnumerator EnemyTurnEnd()
    {
        if (battleOver)
        {
            yield break;
        }

        turnStatus = TurnStatus.EnemyTurnEnd;

        Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnEndBefore);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnEnd);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.enemyTurnEndAfter);

        yield return PlayerTurnPre();
    }

    /// <summary>
    /// Leads into the player's turn. It shows the turn banner for two seconds, fires the pre-turn
    /// events, and grants power by round.
    /// </summary>
    IEnumerator PlayerTurnPre()
    {
        if (battleOver)
        {
            yield break;
        }

        Singleton<UIManager>.Instance()
            .ShowPanel<BattleTips>(FilePath.battlePlayerTurn, UI_Layer.Top,
                panel => { panel.Refresh(2f); });

        turnStatus = TurnStatus.PlayerTurnPre;

        Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnInit);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnPre);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnPreAfter);
        // Round 0 calls CreatePower(true), round 1 uses the first-turn grant, and every later
        // round uses the per-turn grant.
        if (round == 0)
        {
            Singleton<PowerManager>.Instance().CreatePower(true);
        }
        else if (round == 1)
        {
            Singleton<PowerManager>.Instance().CreatePowerFirstTurn();
        }
        else
        {
            Singleton<PowerManager>.Instance().CreatePowerEveryTurn();
        }

        Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnCount);

        PlayerTurn();
    }

    /// <summary>
    /// Plain method rather than a coroutine: the chain ends here, the game waits for the player,
    /// and EndTurn starts the next coroutine.
    /// </summary>
    void PlayerTurn()
    {
        turnStatus = TurnStatus.PlayerTurn;

        Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurn);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnAfter);

        turnStartMoveCount = playerShip.shipData.currentMove;

        UpdateInfo();
    }

    /// <summary>
    /// Started by EndTurn. It clears PowerController.lastLoad, fires the end-of-turn events, and
    /// moves on to resolution.
    /// </summary>
    public IEnumerator PlayerTurnEnd()
    {
        if (battleOver)
        {
            yield break;
        }

        turnStatus = TurnStatus.PlayerTurnEnd;

        PowerController.lastLoad = null;

        Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnEndBefore);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnEnd);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnEndAfter);

        yield return TurnCaculatePre();
    }

    /// <summary>
    /// turnCaculatePre fires before the battleOver check, so its listeners run even if an
    /// end-of-turn event ended the battle.
    /// </summary>
    IEnumerator TurnCaculatePre()
    {
        turnStatus = TurnStatus.TurnCaculatePre;

        Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculatePre);

        if (battleOver)
        {
            yield break;
        }


        yield return TurnCaculate();
    }

    IEnumerator TurnCaculate()
    {
        // This must run while turnStatus is still TurnCaculatePre. UpdateInfo and CaculateUpdater
        // skip work during TurnCaculate, so this is the last recompute, and it reflects the layout
        // after any preview is ended.
        CaculateUpdaterByTurnEnd();
        // The enemy's break-turn counter counts down once per resolved turn and stops at zero.
        if (enemyShip.AISequence.breakTurn > 0)
        {
            enemyShip.AISequence.breakTurn--;
        }

        turnStatus = TurnStatus.TurnCaculate;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshText);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculate);

        // Result text is hidden during the laser animation; RecreateBattleMessage shows the
        // container again after the move back.
        textMeshContainer.SetActive(false);

        boxCollider2Ds.Clear();
        bool playerAttackBackOff = false;
        bool enemyAttackBackOff = false;
        bool playerHurtBackOff = false;
        bool enemyHurtBackOff = false;
        // Starting x positions, used to return both ships after the recoil and hurt tweens.
        float playerInitX = playerShip.transform.position.x;
        float enemyInitX = enemyShip.transform.position.x;

        enableList.Clear();
        CollectEnabledLasers(playerShip.laserControllers, ref playerAttackBackOff);
        CollectEnabledLasers(enemyShip.laserControllers, ref enemyAttackBackOff);

        // Each laser's sound share is the volume divided by the number of enabled lasers. For
        // example, volume 0.8 with four lasers gives 0.2 each.
        LaserController.laserAudioRate = Singleton<AudioManager>.Instance().GetSoundVolume() / enableList.Count;

        foreach (var laserController in enableList)
        {
            laserController.EnableLaser();
        }

        // Every pooled collider is cleared first; the loop below reuses them only for rows that
        // have both ships.
        foreach (var laserCollider2DController in boxCollider2DsCache)
        {
            laserCollider2DController.Clear();
        }

        // Only rows where both ships have a line get a collider. A row with one side only is shown
        // as text but never resolved.
        foreach (var keyValuePair in battleResultInfos)
        {
            if (keyValuePair.Value.playerShipController == null || keyValuePair.Value.enemyShipController == null)
            {
                continue;
            }

            var laserCollider2DController =
                boxCollider2DsCache.CreateResourcesByLowUse(boxFather.transform, FilePath.collider);
            laserCollider2DController.transform.position =
                keyValuePair.Value.GetLineWorldCenterPosition(resultPositionOrigion, keyValuePair.Value.y);

            // Translates the result key back to each ship's local row, which indexes
            // laserControllers and selects the target unit on that line.
            int _playerShipGridY = GetPlayerShipYByBattleGridY(keyValuePair.Key);
            var _playerShipKineController = playerShip.laserControllers[_playerShipGridY];
            var _playerShipUnitController = GetLineUnit(playerShip, _playerShipGridY);

            int _enemyShipGridY = GetEnemyShipYByBattleGridY(keyValuePair.Key);
            var _enemyShipKineController = enemyShip.laserControllers[_enemyShipGridY];
            var _enemyShipUnitController = GetLineUnit(enemyShip, _enemyShipGridY);

            boxCollider2Ds.Add(laserCollider2DController);

            ColliderStatus colliderStatus = ColliderStatus.nill;
            ShipUnitController shipUnitController = null;
            LaserController shipLaserController = null;

            // With no power on either side the collider keeps status nill and has no target.
            if (keyValuePair.Value.playerTotal != 0 || keyValuePair.Value.enemyTotal != 0)
            {
                // A positive result means the player wins the row and the enemy's line is the
                // target. If the enemy line had no power the win is marked as undefended, and the
                // enemy recoils later.
                if (keyValuePair.Value.result > 0)
                {
                    enemyHurtBackOff = true;
                    colliderStatus = keyValuePair.Value.enemyTotal != 0
                        ? ColliderStatus.playerWin
                        : ColliderStatus.playerWinNoDefence;
                    shipUnitController = _enemyShipUnitController;
                    shipLaserController = _enemyShipKineController;
                }
                else if (keyValuePair.Value.result < 0)
                {
                    playerHurtBackOff = true;
                    colliderStatus = keyValuePair.Value.playerTotal != 0
                        ? ColliderStatus.enemyWin
                        : ColliderStatus.enemyWinNoDefence;
                    shipUnitController = _playerShipUnitController;
                    shipLaserController = _playerShipKineController;
                }
                else
                {
                    // A zero result with power on only one side is still drawn as an undefended
                    // win for that side, but neither hurt recoil flag is set for it.
                    colliderStatus = ColliderStatus.equal;

                    if (keyValuePair.Value.playerTotal > keyValuePair.Value.enemyTotal &&
                        keyValuePair.Value.enemyTotal == 0)
                    {
                        colliderStatus = ColliderStatus.playerWinNoDefence;
                        shipUnitController = _enemyShipUnitController;
                        shipLaserController = _enemyShipKineController;
                    }
                    else if (keyValuePair.Value.playerTotal < keyValuePair.Value.enemyTotal &&
                             keyValuePair.Value.playerTotal == 0)
                    {
                        colliderStatus = ColliderStatus.enemyWinNoDefence;
                        shipUnitController = _playerShipUnitController;
                        shipLaserController = _playerShipKineController;
                    }
                }
            }

            // The attack recoil flags are passed as they stand after all lasers were collected, so
            // every collider sees the same values.
            laserCollider2DController.InitPosAndTarget(colliderStatus, shipUnitController, shipLaserController,
                playerAttackBackOff, enemyAttackBackOff);
        }

        yield return StaticTool.WaitForSeconds(Define.laserStartDelay);


        // Ships that fired recoil 0.6 units away from the centre over 0.2 seconds.
        if (playerAttackBackOff)
        {
            playerShip.transform.DOMoveX(playerShip.transform.position.x - backAttackOffset, 0.2f)
                .SetEase(Ease.OutCirc);
        }

        if (enemyAttackBackOff)
        {
            enemyShip.transform.DOMoveX(enemyShip.transform.position.x + backAttackOffset, 0.2f)
                .SetEase(Ease.OutCirc);
        }

        // isHasLeft stays true only when no collider is a contested win or an equal result, that
        // is, every row is nill or undefended. Such turns use the short timings: a 0.1 second move
        // and a 0.4 second wait. Otherwise there is an extra 0.75 second pause, a 0.75 second move
        // and a 0.9 second wait.
        var isHasLeft = true;
        foreach (var laserCollider2DController in boxCollider2Ds)
        {
            if (laserCollider2DController.colliderStatus == ColliderStatus.enemyWin
                || laserCollider2DController.colliderStatus == ColliderStatus.playerWin
                || laserCollider2DController.colliderStatus == ColliderStatus.equal)
            {
                isHasLeft = false;
                break;
            }
        }

        float moveToTargetDuration = isHasLeft ? 0.1f : 0.75f;

        float waitTime = isHasLeft ? 0.4f : 0.9f;

        if (!isHasLeft)
        {
            yield return StaticTool.WaitForSeconds(0.75f);
        }

        foreach (var laserCollider2DController in boxCollider2Ds)
        {
            laserCollider2DController.MoveToTarget(moveToTargetDuration);
        }

        yield return StaticTool.WaitForSeconds(waitTime);

        // Colliders lock onto their targets only after their move has had its wait time, and the
        // lasers are turned off after that.
        foreach (var laserCollider2DController in boxCollider2Ds)
        {
            laserCollider2DController.LockTarget();
        }

        foreach (var laserController in enableList)
        {
            laserController.DisableLaser(true);
        }

        var isHitSomething = false;

        // The ship centre rows are reference points for summing how far from the centre the hits
        // landed.
        var allPowerLineGridY = playerShip.shipData.GetShipCenter().y;
        var allPowerLineGridYEnemy = enemyShip.shipData.GetShipCenter().y;

        int playerTotalHitSide = 0;
        int enemyTotalHitSide = 0;

        foreach (var keyValuePair in battleResultInfos)
        {
            if (keyValuePair.Value.playerShipController == null || keyValuePair.Value.enemyShipController == null)
            {
                continue;
            }

            var playerShipGridY = GetPlayerShipYByBattleGridY(keyValuePair.Key);
            var enemyShipGridY = GetEnemyShipYByBattleGridY(keyValuePair.Key);

            // A player win adds the enemy centre row minus the hit row to enemyTotalHitSide. For
            // example, with centre 2, hits on rows 0 and 1 give 2 + 1 = 3, while hits on rows 1
            // and 3 cancel to 0. The enemy's break count is then advanced.
            if (keyValuePair.Value.result > 0)
            {
                isHitSomething = true;
                enemyTotalHitSide += allPowerLineGridYEnemy - enemyShipGridY;
                Singleton<EventCenter>.Instance()
                    .EventTrigger(EventName.battleResult, keyValuePair.Value, ResultStatus.win);
                Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculate_DamagePre,
                    keyValuePair.Value.damageMaker);
                // Damage is computed between the DamagePre and Damaged events, so DamagePre
                // listeners can alter damageMaker first. The negated amount floats left from the
                // middle column of the enemy grid.
                var damage = keyValuePair.Value.damageMaker.Damage(false);
                Singleton<EventCenter>.Instance()
                    .EventTrigger(EventName.turnCaculate_Damaged, keyValuePair.Value.damageMaker, damage);
                keyValuePair.Value.enemyShipController.breakSystem.BreakCount(keyValuePair.Value.damageMaker);
                Singleton<EventCenter>.Instance().EventTrigger(EventName.win, keyValuePair.Value);
                Singleton<UIManager>.Instance()
                    .CreateFlow((-damage).ToString(), FilePath.damageFlow,
                        battleEnemyGrid.GetWorldPosition((int)(gridScale.x * 0.5f), keyValuePair.Value.y - battleEnemyGridOffest) +
                        battleEnemyGrid.cellSizeCenterOffset, Vector3.left, 2f, 1.5f, 0.75f, Ease.OutQuart);
            }
            else if (keyValuePair.Value.result < 0)
            {
                isHitSomething = true;
                playerTotalHitSide += allPowerLineGridY - playerShipGridY;
                Singleton<EventCenter>.Instance()
                    .EventTrigger(EventName.battleResult, keyValuePair.Value, ResultStatus.lose);
                Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculate_DamagePre,
                    keyValuePair.Value.damageMaker);
                var damage = keyValuePair.Value.damageMaker.Damage(false);
                Singleton<EventCenter>.Instance()
                    .EventTrigger(EventName.turnCaculate_Damaged, keyValuePair.Value.damageMaker, damage);
                Singleton<EventCenter>.Instance().EventTrigger(EventName.lose, keyValuePair.Value);
                Singleton<UIManager>.Instance().CreateFlow((-damage).ToString(), FilePath.damageFlow,
                    battlePlayerGrid.GetWorldPosition((int)(gridScale.x * 0.5f), keyValuePair.Value.y - battlePlayerGridOffest) +
                    battlePlayerGrid.cellSizeCenterOffset, Vector3.right, 2f, 1.5f, 0.75f, Ease.OutQuart);
            }
            else
            {
                // A powered tie counts as a hit for the camera shake. It advances the enemy break
                // count only when equalBreak is set, matching GetEnemyBreakCountTotal.
                if (keyValuePair.Value.playerTotal != 0 || keyValuePair.Value.enemyTotal != 0)
                {
                    isHitSomething = true;
                    Singleton<EventCenter>.Instance()
                        .EventTrigger(EventName.battleResult, keyValuePair.Value, ResultStatus.equal);
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.equal, keyValuePair.Value);
                    if (Define.defineValue.equalBreak)
                    {
                        keyValuePair.Value.enemyShipController.breakSystem.BreakCount(keyValuePair.Value.damageMaker);
                    }
                }
            }
        }

        if (isHitSomething)
        {
            camera.transform.DOShakePosition(0.2f, 0.4f, 10, 90f, false, true, ShakeRandomnessMode.Full);
        }

        bool isDeadGround = false;

        // Hurt recoil is skipped when DeadCheck reports a death, leaving the death tweens from
        // EffectDelay to move the ships. With recoil the wait is 1.5 seconds, and 0.25 seconds
        // otherwise.
        if (!DeadCheck(playerTotalHitSide, enemyTotalHitSide))
        {
            if (playerHurtBackOff)
            {
                isDeadGround = true;
                playerShip.transform.DOMoveX(playerShip.transform.position.x - backHurtOffset, 1f)
                    .SetEase(Ease.OutQuint);
            }

            if (enemyHurtBackOff)
            {
                isDeadGround = true;
                enemyShip.transform.DOMoveX(enemyShip.transform.position.x + backHurtOffset, 1f)
                    .SetEase(Ease.OutQuint);
            }
        }

        yield return StaticTool.WaitForSeconds(isDeadGround ? 1.5f : 0.25f);

        // Ships return to their pre-turn x only while the battle goes on, so they don't fight the
        // fly-off tween.
        if (!battleOver)
        {
            playerShip.transform.DOMoveX(playerInitX, 0.8f);
        }

        if (!battleOver)
        {
            enemyShip.transform.DOMoveX(enemyInitX, 0.8f);
        }

        yield return StaticTool.WaitForSeconds(playerAttackBackOff || enemyAttackBackOff
            ? 1f
            : 0.1f);

        // Colliders are cleared again after the return move and the list is emptied; the objects
        // stay in boxCollider2DsCache for the next turn.
        foreach (var laserCollider2DController in boxCollider2Ds)
        {
            laserCollider2DController.Clear();
        }

        boxCollider2Ds.Clear();

        yield return TurnCaculateEnd();
    }

    /// <summary>
    /// Passes the summed hit offsets to each ship's own DeadCheck, then tests isDead. When both
    /// ships die, the player-loss branch runs because it is checked first.
    /// </summary>
    public bool DeadCheck(int playerHitSide = 0, int enemyHitSide = 0)
    {
        playerShip.DeadCheck(playerHitSide);
        enemyShip.DeadCheck(enemyHitSide);

        if (playerShip.isDead || enemyShip.isDead)
        {
            // Setting battleOver here makes every later phase and UpdateInfo return early; the
            // ship-down handling itself starts from TurnCaculateEnd through DeadEndEffect.
            battleOver = true;
            textMeshContainer.SetActive(false);
            CreateShipDownLightEffect();
            if (playerShip.isDead)
            {
                enemyShip.AIController.YellWin();
                Singleton<UIManager>.Instance().ShowPanel<BattleTips>(FilePath.battleTipsLose, UI_Layer.System,
                    panel =>
                    {
                        panel.Refresh(LeanLocalization.GetTranslationText("BattleTips/Lose"),
                            2f);
                    });
                Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Battle/Failure", false, null, false);
            }
            else if (enemyShip.isDead)
            {
                enemyShip.AIController.YellEnd();
                Singleton<UIManager>.Instance().ShowPanel<BattleTips>(FilePath.battleTipsWin, UI_Layer.System,
                    panel =>
                    {
                        panel.Refresh(LeanLocalization.GetTranslationText("BattleTips/Win"),
                            2f);
                    });
                Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Battle/Victory", false, null, false);
            }

            Singleton<AudioManager>.Instance().FadeCurrentBackgroundMusic();
            Singleton<MonoManager>.Instance().StartCoroutine(EffectDelay());
            return true;
        }

        return false;
    }

    /// <summary>
    /// After 0.1 seconds, if exactly one ship is dead, the survivor flies off-screen over 4
    /// seconds: the enemy to x = -15, or the player to x = 15. If both are dead, neither moves.
    /// Slow motion and chromatic aberration apply in either case.
    /// </summary>
    IEnumerator EffectDelay()
    {
        yield return StaticTool.WaitForSeconds(0.1f);
        if (playerShip.isDead && !enemyShip.isDead)
        {
            enemyShip.transform.DOMoveX(-15, 4f).SetEase(Ease.InCubic);
        }
        else if (!playerShip.isDead && enemyShip.isDead)
        {
            playerShip.transform.DOMoveX(15, 4f).SetEase(Ease.InCubic);
        }

        Singleton<TimeManager>.Instance().SetTimeScale(0.5f, 0.6f,
            Ease.OutCubic);
        UtilsClass.PostProcessingChromaticAberration(0.1f, 0.5f);
    }

    /// <summary>
    /// Both branches start the same coroutine, so it runs whenever either ship is dead and does
    /// nothing otherwise; it is called on every TurnCaculateEnd.
    /// </summary>
    public void DeadEndEffect()
    {
        if (playerShip.isDead)
        {
            Singleton<MonoManager>.Instance().StartCoroutine(DestroyEffectEnd());
        }
        else if (enemyShip.isDead)
        {
            Singleton<MonoManager>.Instance().StartCoroutine(DestroyEffectEnd());
        }
    }

    /// <summary>
    /// Waits for the dissolve to finish plus 0.2 seconds, then reports the player if it is dead,
    /// and otherwise the enemy.
    /// </summary>
    IEnumerator DestroyEffectEnd()
    {
        yield return StaticTool.WaitForSeconds(Define.shipDissolveTime + 0.2f);
        if (playerShip.isDead)
        {
            Singleton<BattleManager>.Instance().ShipDownHandler(playerShip);
        }
        else
        {
            Singleton<BattleManager>.Instance().ShipDownHandler(enemyShip);
        }
    }

    /// <summary>
    /// turnStatus changes from TurnCaculate here, so the UpdateInfo below can recompute again,
    /// unless battleOver is set.
    /// </summary>
    IEnumerator TurnCaculateEnd()
    {
        turnStatus = TurnStatus.TurnCaculateEnd;

        DeadEndEffect();

        if (!battleOver)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculateEnd);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.turnCaculateEndAfter);
        }

        // The clear-load events fire even when the battle is over, unlike the turn-end events
        // above.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.clearLoad);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.clearLoadEnd);
        UpdateInfo();

        if (battleOver)
        {
            yield break;
        }

        // The round only advances for a battle that goes on, and the setter plays the round text
        // effect.
        round++;

        yield return RestThePostion();

        yield return EnemyTurnPre();
    }

    /// <summary>
    /// Undoes this turn's grid shifts. Ships, ship grids and battle grids all move down by offset ×
    /// cellSize over 0.5 seconds. For example, an offset of 2 with cell size 1 moves each of them 2
    /// units down. RecreateBattleMessage then zeroes the offsets and drops the result entries,
    /// which are rebuilt on the next frame.
    /// </summary>
    IEnumerator RestThePostion()
    {
        // Both ship moves use the player grid's cellSize; the two grids are built with the same
        // cellSize.
        playerShip.transform.DOMove(
            new Vector3(playerShip.transform.position.x,
                playerShip.transform.position.y - battlePlayerGridOffest * battlePlayerGrid.cellSize,
                playerShip.transform.position.z), 0.5f);
        enemyShip.transform.DOMove(
            new Vector3(enemyShip.transform.position.x,
                enemyShip.transform.position.y - battleEnemyGridOffest * battlePlayerGrid.cellSize,
                enemyShip.transform.position.z), 0.5f);

        playerShip.shipData.grid.SetGridWorldPosition(new Vector3(playerShip.shipData.grid.origionPosition.x,
            playerShip.shipData.grid.origionPosition.y - battlePlayerGridOffest * battlePlayerGrid.cellSize,
            playerShip.shipData.grid.origionPosition.z));
        enemyShip.shipData.grid.SetGridWorldPosition(new Vector3(enemyShip.shipData.grid.origionPosition.x,
            enemyShip.shipData.grid.origionPosition.y - battleEnemyGridOffest * battlePlayerGrid.cellSize,
            enemyShip.shipData.grid.origionPosition.z));
        battlePlayerGrid.SetGridWorldPosition(new Vector3(battlePlayerGrid.origionPosition.x,
            battlePlayerGrid.origionPosition.y - battlePlayerGridOffest * battlePlayerGrid.cellSize,
            battlePlayerGrid.origionPosition.z));
        battleEnemyGrid.SetGridWorldPosition(new Vector3(battleEnemyGrid.origionPosition.x,
            battleEnemyGrid.origionPosition.y - battleEnemyGridOffest * battlePlayerGrid.cellSize,
            battleEnemyGrid.origionPosition.z));

        RecreateBattleMessage();
        yield return StaticTool.WaitForSeconds(1f);
    }

    /// <summary>
    /// Setting BattleEnd first makes a later ShipDownHandler call return early, and it also stops
    /// EnemyTurn and UpdateInfo.
    /// </summary>
    void BattleEndStopCoroutine()
    {
        turnStatus = TurnStatus.BattleEnd;
        Singleton<MonoManager>.Instance().StopCoroutine(enumerator);
    }

    /// <summary>
    /// Tears down everything InitBattleGrid set up. It resets drag and preview state, hides panels
    /// and edges, removes the LateUpdate listener, and destroys both ship objects. It nulls the
    /// grids, which the lookups below check for, and empties the result entries. It also runs the
    /// panel callback once and switches to the non-battle music list.
    /// </summary>
    void BattleEndClear()
    {
        Singleton<PreviewManager>.Instance().isPreviewing = false;
        Singleton<PreviewManager>.Instance().isExchanging = false;
        Singleton<PreviewManager>.Instance().previewUnit = null;

        Singleton<DragManager>.Instance().Clear();

        foreach (var boxCollider2D in boxCollider2Ds)
        {
            boxCollider2D.Clear();
        }

        boxCollider2Ds.Clear();

        foreach (var obj in leftAndRightCollider)
        {
            obj.gameObject.SetActive(false);
        }

        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.battlePanel);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.battleTipsWin);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.battleTipsLose);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.battlePlayerTurn);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.battleEnemyTurn);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.monsterYell);

        Singleton<MonoManager>.Instance().RemoveLateUpdateListener(LateUpdate);

        // battleClear fires while the ships still exist; they are destroyed just after.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.battleClear);

        // The player ship's grid goes back to the origin before the ship is destroyed, leaving its
        // data grid unshifted.
        playerShip.shipData.grid.SetGridWorldPosition(Vector3.zero);
        playerShip.ResetGrid();

        Singleton<MonoManager>.Instance().Destroy(playerShip.gameObject);
        Singleton<MonoManager>.Instance().Destroy(enemyShip.gameObject);

        textMeshContainer.SetActive(false);

        Singleton<PowerManager>.Instance().ClearPower();

        battlePlayerGrid = null;
        battleEnemyGrid = null;

        battleResultInfos.Clear();
        battleResultInfosClearer.Clear();
        
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }

        Singleton<PowerManager>.Instance().RemoveListener();

        camera.transform.position = originOutVector;

        // The callback is nulled after use, so it runs at most once per InitBattleGrid.
        if (panelCallBack != null)
        {
            panelCallBack();
            panelCallBack = null;
        }

        Singleton<BackgroundManager>.Instance().HideBackgroundCommon();

        Singleton<AudioManager>.Instance()
            .PlayBackgroundMusics(new[]
            {
                FilePath.music + "Hangover_v1.1",
                FilePath.music + "Holiday2",
                FilePath.music + "Holiday3",
                FilePath.music + "Holiday4",
            });

        turnStatus = TurnStatus.BattleEnd;
    }

    /// <summary>
    /// Accepted only during PlayerTurn, so repeated clicks during resolution do nothing. Any drag
    /// or preview is cancelled before the resolution chain starts.
    /// </summary>
    public void EndTurn()
    {
        if (turnStatus == TurnStatus.PlayerTurn)
        {
            if (Singleton<DragManager>.Instance().isDragging)
            {
                Singleton<DragManager>.Instance().CancelSelectAndRemoved();
            }

            if (Singleton<PreviewManager>.Instance().isExchanging)
            {
                Singleton<PreviewManager>.Instance().EndPreview();
            }

            if (Singleton<PreviewManager>.Instance().isPreviewing)
            {
                Singleton<PreviewManager>.Instance().EndPreview();
            }

            // The new chain replaces enumerator, so stopping a battle stops the resolution rather
            // than the finished start-up chain.
            enumerator = Singleton<BattleManager>.Instance().PlayerTurnEnd();
            Singleton<MonoManager>.Instance().StartCoroutine(Singleton<BattleManager>.Instance().enumerator);
        }
    }

    /// <summary>
    /// Ends the battle immediately, without the loading panel and without calling endCallBack; the
    /// event skill's listeners are removed here.
    /// </summary>
    public void BattleEnd()
    {
        inBattle = false;
        BattleEndStopCoroutine();
        BattleEndClear();
        if (eventSkill != null)
        {
            eventSkill.RemoveListener();
            eventSkill = null;
        }

        camera.transform.position = new Vector3(0, 0, -10);
    }

    /// <summary>
    /// Ends the battle through a loading panel. The BattleEnd guard makes a second call, for
    /// example after a surrender and a death in the same turn, return early. The clearing and the
    /// single endCallBack call, which gets the downed ship and enemyType, happen inside the panel's
    /// callback.
    /// </summary>
    public void ShipDownHandler(ShipController shipController)
    {
        if (turnStatus == TurnStatus.BattleEnd)
        {
            return;
        }

        BattleEndStopCoroutine();
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
        {
            // inBattle is cleared as soon as the panel appears, which stops UpdateInfo before
            // BattleEndClear runs.
            inBattle = false;
            loadPanel.Init(() =>
                {
                    BattleEndClear();
                    if (endCallBack != null)
                    {
                        endCallBack(shipController, enemyType);
                        endCallBack = null;
                    }

                    if (eventSkill != null)
                    {
                        eventSkill.RemoveListener();
                        eventSkill = null;
                    }
                }, 0.4f, 0.3f, 0.2f,
                0);
        });
    }

    private GameObject shipDownLightEffect;

    /// <summary>
    /// The light effect is loaded once and then only reactivated on later deaths.
    /// </summary>
    public void CreateShipDownLightEffect()
    {
        if (shipDownLightEffect == null)
        {
            shipDownLightEffect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipDownGlobleLight2D);
        }

        shipDownLightEffect.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets the per-turn result display. It zeroes both grid offsets, empties the result
    /// dictionary, creates the text container on first use, and hides every pooled text.
    /// </summary>
    void RecreateBattleMessage()
    {
        battlePlayerGridOffest = 0;
        battleEnemyGridOffest = 0;

        battleResultInfos.Clear();
        battleResultInfosClearer.Clear();

        if (textMeshContainer == null)
        {
            textMeshContainer = new GameObject();
            textMeshContainer.transform.position = Vector3.zero;
            textMeshContainer.gameObject.name = "TextMeshContainer";
        }

        textMeshContainer.SetActive(true);

        foreach (var textMeshPro in playerTexts)
        {
            textMeshPro.gameObject.SetActive(false);
        }

        foreach (var textMeshPro in enemyTexts)
        {
            textMeshPro.gameObject.SetActive(false);
        }

        foreach (var textMeshPro in resultTexts)
        {
            textMeshPro.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Set in InitBattleGrid only for a nonzero event ID with data. BattleBegin shows its panel,
    /// and BattleEnd and ShipDownHandler remove its listeners.
    /// </summary>
    public BattleEventSkill eventSkill;
    public bool inBattle = false;

    /// <summary>
    /// Full recompute of line results. It resets both sides of every entry, refills them from each
    /// ship's lines, then refreshes results and text. Skipped when no battle runs and while a turn
    /// is being resolved.
    /// </summary>
    public void CaculateUpdater()
    {
        if (turnStatus == TurnStatus.BattleEnd || turnStatus == TurnStatus.TurnCaculate)
        {
            return;
        }

        ClearGridPowers();

        CaculatePlayerGridPower();
        CaculateEnemyGridPower();

        RefreshResultPower();
    }

    /// <summary>
    /// Public entry point for the same guarded recompute that runs every frame.
    /// </summary>
    public void UpdateInfoForce()
    {
        UpdateInfo();
    }

    /// <summary>
    /// The two gates are kept separate: battleOver or !inBattle covers a finished or cleared
    /// battle, and the turnStatus check mirrors the one in CaculateUpdater.
    /// </summary>
    void UpdateInfo()
    {
        if (battleOver || !inBattle)
        {
            return;
        }

        if (turnStatus == TurnStatus.BattleEnd || turnStatus == TurnStatus.TurnCaculate)
        {
            return;
        }

        CaculateUpdater();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.updatePowerShow);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
    }

    /// <summary>
    /// Discards any preview unit's previewed power and ends the preview, so the final recompute
    /// reads committed power only.
    /// </summary>
    void CaculateUpdaterByTurnEnd()
    {
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            if (Singleton<PreviewManager>.Instance().previewUnit != null)
            {
                Singleton<PreviewManager>.Instance().previewUnit.powerDataContainer.ClearPreview();
            }

            Singleton<PreviewManager>.Instance().EndPreview();
        }

        UpdateInfo();
    }

    /// <summary>
    /// Entries are kept but both sides are emptied. Rows that get no line again are removed at the
    /// end of RefreshResultPower.
    /// </summary>
    void ClearGridPowers()
    {
        foreach (var keyValuePair in battleResultInfos)
        {
            keyValuePair.Value.SetPlayerInfo(null, -1, 0, null);
            keyValuePair.Value.SetEnemyInfo(null, -1, 0, null);
        }
    }

    /// <summary>
    /// Walks every battle-grid row. If it overlaps a row of the player ship, the ship line's power
    /// goes into the entry keyed by grid row plus offset.
    /// </summary>
    void CaculatePlayerGridPower()
    {
        line = -1;

        for (int battlePlayerGridY = 0; battlePlayerGridY < battlePlayerGrid.GetHeight(); battlePlayerGridY++)
        {
            if (GetPlayerLine(battlePlayerGridY, out line))
            {
                SignPlayerBattleResultInfo(battlePlayerGridY + battlePlayerGridOffest, playerShip, line,
                    playerShip.powerDataLineContainers[line]);
            }
        }
    }

    void CaculateEnemyGridPower()
    {
        line = -1;

        for (int battleEnemyGridY = 0; battleEnemyGridY < battleEnemyGrid.GetHeight(); battleEnemyGridY++)
        {
            if (GetEnemyLine(battleEnemyGridY, out line))
            {
                SignEnemyBattleResultInfo(battleEnemyGridY + battleEnemyGridOffest, enemyShip, line,
                    enemyShip.powerDataLineContainers[line]);
            }
        }
    }

    /// <summary>
    /// Reuses the entry for row y when it exists, and otherwise creates one. In both cases the
    /// player side is then set through SetPlayerInfo with the line and its total power.
    /// </summary>
    void SignPlayerBattleResultInfo(int y, PlayerShipController shipController, int line,
        PowerDataLineContainer powerDataLineContainer)
    {
        if (battleResultInfos.ContainsKey(y))
        {
            battleResultInfos[y]
                .SetPlayerInfo(shipController, line, powerDataLineContainer.GetLineTotalPower(),
                    powerDataLineContainer);
        }
        else
        {
            battleResultInfos.Add(y, new BattleResultInfo(y, shipController, null, line, -1,
                powerDataLineContainer.GetLineTotalPower(), 0));
            battleResultInfos[y]
                .SetPlayerInfo(shipController, line, powerDataLineContainer.GetLineTotalPower(), powerDataLineContainer);
        }
    }

    /// <summary>
    /// Enemy counterpart of SignPlayerBattleResultInfo. A new entry is built with the negated line
    /// total, then given the same SetEnemyInfo call used for existing entries.
    /// </summary>
    void SignEnemyBattleResultInfo(int y, EnemyShipController shipController, int line,
        PowerDataLineContainer powerDataLineContainer)
    {
        if (battleResultInfos.ContainsKey(y))
        {
            battleResultInfos[y]
                .SetEnemyInfo(shipController, line, powerDataLineContainer.GetLineTotalPower(),
                    powerDataLineContainer);
        }
        else
        {
            battleResultInfos.Add(y, new BattleResultInfo(y, null, shipController, -1, line, 0,
                -powerDataLineContainer.GetLineTotalPower()));
            battleResultInfos[y]
                .SetEnemyInfo(shipController, line, powerDataLineContainer.GetLineTotalPower(), powerDataLineContainer);
        }
    }

    /// <summary>
    /// Clears one side of the entry for row y without removing it; a missing row is ignored.
    /// </summary>
    void RemovePlayerBattleResultInfo(int y)
    {
        if (battleResultInfos.ContainsKey(y))
        {
            battleResultInfos[y].SetPlayerInfo(null, -1, 0, null);
        }
    }

    void RemoveEnemyBattleResultInfo(int y)
    {
        if (battleResultInfos.ContainsKey(y))
        {
            battleResultInfos[y].SetEnemyInfo(null, -1, 0, null);
        }
    }

    /// <summary>
    /// Three passes over the same entries: results first, then damage, then text.
    /// battleResultRefreshOver fires between the first two, so listeners see every row's result
    /// before any damage is computed.
    /// </summary>
    public void RefreshResultPower()
    {
        battleResultInfosClearer.Clear();

        foreach (var keyValuePair in battleResultInfos)
        {
            keyValuePair.Value.GetResult();
        }

        Singleton<EventCenter>.Instance().EventTrigger(EventName.battleResultRefreshOver);

        foreach (var keyValuePair in battleResultInfos)
        {
            keyValuePair.Value.RefreshDamage();
        }

        // An entry with neither ship is emptied and queued for removal; any entry with at least
        // one ship is drawn.
        foreach (var keyValuePair in battleResultInfos)
        {
            if (keyValuePair.Value.playerShipController == null && keyValuePair.Value.enemyShipController == null)
            {
                keyValuePair.Value.ClearTextMesh();
                battleResultInfosClearer.Add(keyValuePair.Key);
            }
            else if (keyValuePair.Value.playerShipController != null ||
                     keyValuePair.Value.enemyShipController != null)
            {
                keyValuePair.Value.ShowTextMesh(resultPositionOrigion, textMeshContainer,
                    playerTexts,
                    enemyTexts, resultTexts);
            }
        }

        // Removal happens only after the enumeration above, because changing the dictionary inside
        // that foreach would throw.
        for (int i = 0; i < battleResultInfosClearer.Count; i++)
        {
            battleResultInfos.Remove(battleResultInfosClearer[i]);
        }
    }

    /// <summary>
    /// Samples the battle row at its cell centre (world y plus the centre offset) and converts that
    /// to a ship-grid row. It returns false when the row falls outside the ship, for example -1, or
    /// 4 on a ship 4 rows tall.
    /// </summary>
    bool GetPlayerLine(int gridy, out int shipy)
    {
        var worldY = battlePlayerGrid.GetWorldY(gridy);
        shipy = playerShip.shipData.grid.GetY(worldY + battlePlayerGrid.cellSizeCenterOffset.y);
        if (shipy >= 0 && shipy < playerShip.shipData.grid.GetHeight())
        {
            return true;
        }

        return false;
    }

    bool GetEnemyLine(int gridy, out int shipy)
    {
        var worldY = battleEnemyGrid.GetWorldY(gridy);
        shipy = enemyShip.shipData.grid.GetY(worldY + battleEnemyGrid.cellSizeCenterOffset.y);
        if (shipy >= 0 && shipy < enemyShip.shipData.grid.GetHeight())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Looks up the result entry for a ship row on either side and marks it hovered. The colour
    /// changes only if the entry already has a result text.
    /// </summary>
    public void SetLineHoverOn(bool isPlayer, int shipY)
    {
        var info = isPlayer ? GetBattleResultInfosByPlayerShipY(shipY) : GetBattleResultInfosByEnemyShipY(shipY);
        if (info == null)
        {
            return;
        }

        info.hovering = true;

        if (info.resultTextMesh != null)
        {
            info.SetColorHover();
        }
    }

    public void SetLineHoverOff(bool isPlayer, int shipY)
    {
        var info = isPlayer ? GetBattleResultInfosByPlayerShipY(shipY) : GetBattleResultInfosByEnemyShipY(shipY);
        if (info == null)
        {
            return;
        }

        info.hovering = false;

        if (info.resultTextMesh != null)
        {
            info.SetColor();
        }
    }

    /// <summary>
    /// Inverse of GetPlayerLine. It takes the ship row's world y, adds half a ship cell to hit the
    /// centre, and converts that to a battle row. It then searches for the key equal to that row
    /// plus the offset, and returns null when there is no battle, the row is off the grid, or there
    /// is no entry.
    /// </summary>
    public BattleResultInfo GetBattleResultInfosByPlayerShipY(int y)
    {
        if (playerShip == null || battlePlayerGrid == null)
        {
            return null;
        }

        var worldY = playerShip.shipData.grid.GetWorldY(y);
        var gridY = battlePlayerGrid.GetY(worldY + playerShip.shipData.grid.cellSize * 0.5f);
        if (gridY >= 0 && gridY < battlePlayerGrid.GetHeight())
        {
            foreach (var keyValuePair in battleResultInfos)
            {
                if (keyValuePair.Key == gridY + battlePlayerGridOffest)
                {
                    return keyValuePair.Value;
                }
            }
        }

        return null;
    }

    public BattleResultInfo GetBattleResultInfosByEnemyShipY(int y)
    {
        if (enemyShip == null || battleEnemyGrid == null)
        {
            return null;
        }

        var worldY = enemyShip.shipData.grid.GetWorldY(y);
        var gridY = battleEnemyGrid.GetY(worldY + enemyShip.shipData.grid.cellSize * 0.5f);
        if (gridY >= 0 && gridY < battleEnemyGrid.GetHeight())
        {
            foreach (var keyValuePair in battleResultInfos)
            {
                if (keyValuePair.Key == gridY + battleEnemyGridOffest)
                {
                    return keyValuePair.Value;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Converts a result key to a ship-local row. It subtracts the grid offset, then adds the
    /// whole-cell distance between the two grid origins, rounded down after adding the centre
    /// offset. For example, with battle origin y -4.5, ship origin y -2, cell size 1 and a centre
    /// offset of 0.5, floor(-2.5 + 0.5) is -2, so key 3 with offset 0 maps to ship row 1.
    /// </summary>
    public int GetPlayerShipYByBattleGridY(int battleGridY)
    {
        return battleGridY - battlePlayerGridOffest + Mathf.FloorToInt(
            (battlePlayerGrid.origionPosition.y - playerShip.shipData.grid.origionPosition.y) /
            battlePlayerGrid.cellSize +
            battlePlayerGrid.cellSizeCenterOffset.y);
    }

    public int GetEnemyShipYByBattleGridY(int battleGridY)
    {
        return battleGridY - battleEnemyGridOffest + Mathf.FloorToInt(
            (battleEnemyGrid.origionPosition.y - enemyShip.shipData.grid.origionPosition.y) / battleEnemyGrid.cellSize +
            battleEnemyGrid.cellSizeCenterOffset.y);
    }

    /// <summary>
    /// Ship row to result key: the same centre-sampled conversion as
    /// GetBattleResultInfosByPlayerShipY, with the grid offset added back.
    /// </summary>
    public int GetBattleGridYByPlayerShipY(int playerY)
    {
        var worldY = playerShip.shipData.grid.GetWorldY(playerY);
        var battleGridY = battlePlayerGrid.GetY(worldY + playerShip.shipData.grid.cellSize * 0.5f) +
                          battlePlayerGridOffest;
        return (int)battleGridY;
    }

    public int GetBattleGridYByEnemyShipY(int enemyY)
    {
        var worldY = enemyShip.shipData.grid.GetWorldY(enemyY);
        var battleGridY = battleEnemyGrid.GetY(worldY + enemyShip.shipData.grid.cellSize * 0.5f) + battleEnemyGridOffest;
        return (int)battleGridY;
    }

    /// <summary>
    /// Predicts this turn's damage to the player. It zeroes every per-line preview, then, for each
    /// row with both ships and a negative result, stores the positive amount on the player's line
    /// and adds it to the total. For example, results of -3 and -2 give 5.
    /// </summary>
    public int GetPlayerDamagedTotal()
    {
        playerShip.staticDamagePreviewsLines.ForEach(x => x.Value = 0);

        int result = 0;
        foreach (var keyValuePair in battleResultInfos)
        {
            if (keyValuePair.Value.playerShipController == null || keyValuePair.Value.enemyShipController == null)
            {
                continue;
            }

            if (keyValuePair.Value.result < 0)
            {
                playerShip.staticDamagePreviewsLines[keyValuePair.Value.playerLine].Value = -keyValuePair.Value.result;
                result -= keyValuePair.Value.result;
            }
        }

        return result;
    }

    /// <summary>
    /// Mirror of GetPlayerDamagedTotal for positive results, stored on the enemy's lines.
    /// </summary>
    public int GetEnemyDamagedTotal()
    {
        enemyShip.staticDamagePreviewsLines.ForEach(x => x.Value = 0);

        int result = 0;
        foreach (var keyValuePair in battleResultInfos)
        {
            if (keyValuePair.Value.playerShipController == null || keyValuePair.Value.enemyShipController == null)
            {
                continue;
            }

            if (keyValuePair.Value.result > 0)
            {
                enemyShip.staticDamagePreviewsLines[keyValuePair.Value.enemyLine].Value =
                    keyValuePair.Value.result;
                result += keyValuePair.Value.result;
            }
        }

        return result;
    }

    /// <summary>
    /// Uses the same rows that TurnCaculate passes to BreakCount: player wins, plus powered ties
    /// when equalBreak is set. For each such row it subtracts that row's breakCount, so break
    /// counts of 1 and 2 give -3.
    /// </summary>
    public int GetEnemyBreakCountTotal()
    {
        int result = 0;
        foreach (var keyValuePair in battleResultInfos)
        {
            if (keyValuePair.Value.playerShipController == null || keyValuePair.Value.enemyShipController == null)
            {
                continue;
            }

            if (keyValuePair.Value.result > 0 || (keyValuePair.Value.result == 0 &&
                                                  Define.defineValue.equalBreak &&
                                                  (keyValuePair.Value.playerTotal != 0 ||
                                                   keyValuePair.Value.enemyTotal != 0)))
            {
                result -= keyValuePair.Value.damageMaker.breakCount;
            }
        }

        return result;
    }

    /// <summary>
    /// Picks the unit on the given ship line with the largest coor.x when the ship's playerflag is
    /// set, and the smallest otherwise. It returns null if the line has no unit.
    /// </summary>
    public ShipUnitController GetLineUnit(ShipController shipController, int localy)
    {
        ShipUnitController shipUnitController = null;
        foreach (var temp in shipController.FindShipUnitControllerByLine(localy))
        {
            if (shipUnitController == null ||
                (shipController.playerflag
                    ? shipUnitController.coor.x < temp.coor.x
                    : shipUnitController.coor.x > temp.coor.x))
            {
                shipUnitController = temp;
            }
        }

        return shipUnitController;
    }

    /// <summary>
    /// Lasers enabled for the current resolution; it is cleared at the start of each TurnCaculate
    /// and filled by CollectEnabledLasers.
    /// </summary>
    private List<LaserController> enableList = new List<LaserController>();
    private float backAttackOffset = 0.6f;
    private float backHurtOffset = 1.15f;

    /// <summary>
    /// Starts true so nothing treats the manager as mid-battle before InitBattleGrid clears it.
    /// </summary>
    public bool battleOver = true;

    /// <summary>
    /// Appends every laser whose line total is positive to the shared enableList. The flag is only
    /// ever set to true here, so the caller must start it at false.
    /// </summary>
    void CollectEnabledLasers(List<LaserController> laserControllers, ref bool attackBackOff)
    {
        foreach (var laserController in laserControllers)
        {
            if (laserController.GetLineTotal() > 0)
            {
                enableList.Add(laserController);
                attackBackOff = true;
            }
        }
    }
}
