/*
 * Runs an enemy ship's scripted behaviour. It hooks into the battle-skill system and a per-frame
 * updater, and offers helpers that edit the enemy's AI sequence. That sequence holds one process
 * per unit, and each process has a cycling list of powers. It also shows pilot yell bubbles that
 * are rate-limited by a lock. Init must run first, since every other method reads the ship data,
 * controller or sequence it stores. Yell sets the lock and Updater clears it once enough seconds
 * have passed. Temporary power edits undo themselves through the power's loadCallback.
 */
using System.Linq;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.VFX;
using Utils;

/// <summary>
/// Pairs one or more yell keys with turn counts; the single-string constructor wraps its key in a
/// one-element array, so yells is always an array, and neither constructor sets process, leaving it
/// at 0.
/// </summary>
public class YellByRoutine
{
    public string[] yells;
    public int routineTurn;
    public int yellTurn;
    public bool ignoreBreak;
    public int process;
    public YellByRoutine(string[] yells, int routineTurn, int yellTurn, bool ignoreBreak = false)
    {
        this.yells = yells;
        this.routineTurn = routineTurn;
        this.yellTurn = yellTurn;
        this.ignoreBreak = ignoreBreak;
    }
    public YellByRoutine(string yell, int routineTurn, int yellTurn, bool ignoreBreak = false)
    {
        yells = new[] { yell };
        this.routineTurn = routineTurn;
        this.yellTurn = yellTurn;
        this.ignoreBreak = ignoreBreak;
    }
}

public class AIController : BattleSkill
{
    /// <summary>
    /// Holds the per-unit AI processes, keyed by unit controller, plus the current move process.
    /// </summary>
    protected AISequence AISequence;
    public bool surrender = false;
    /// <summary>
    /// Default key for YellSurrender; SetSurrenderString replaces it.
    /// </summary>
    private string surrenderString = "CustomYell/Surrender";

    GameObject monsterYell;
    /// <summary>
    /// Minimum seconds a yell keeps yellLock set, taken from the last Yell call.
    /// </summary>
    private float timeInterval = 1f;
    private bool yellLock = false; 
    /// <summary>
    /// Stores the ship references and sequence and then registers listeners, so the helpers below
    /// only work after this call.
    /// </summary>
    public void Init(EnemyShipData shipData, EnemyShipController shipController, AISequence AISequence)
    {
        this.shipData = shipData;
        this.shipController = shipController;
        this.AISequence = AISequence;
        isPlayer = false;

        InitListener();
    }
    
    public virtual void InitListener()
    {
        InitBattleSkill();
        Singleton<MonoManager>.Instance().AddUpdateListener(Updater);
    }

    public virtual void RemoveListener()
    {
        RemoveBattleSkill();
        Singleton<MonoManager>.Instance().RemoveUpdateListener(Updater);
    }
    
    /// <summary>
    /// Finalizer that unregisters the battle skill and the updater when the object is collected.
    /// </summary>
    ~AIController()
    {
        RemoveListener();
    }

    /// <summary>
    /// Returns null both when no unit sits at (x, y) and when the unit there is not an
    /// EnemyShipUnitController, because the cast uses as.
    /// </summary>
    public EnemyShipUnitController GetUnit(int x, int y)
    {
        var unit = shipData.FindShipUnitByCoor(x, y);
        if (unit != null)
        {
            return unit as EnemyShipUnitController;
        }
        return null;
    }

    /// <summary>
    /// Replaces the whole move process, while InsertMove appends to the moves of whichever process
    /// is current.
    /// </summary>
    public void SetMovesProcess(MoveProcess moveProcess)
    {
        AISequence.sequnceMoves = moveProcess;
    }
    
    public void InsertMove(Moves moves)
    {
        AISequence.sequnceMoves.moves.Add(moves);
    }
    
    /// <summary>
    /// 增加AI顺序Process
    /// </summary>
    public void AddAIProcess(EnemyShipUnitController enemyShipUnitController, AIProcess AIProcess)
    {
        AISequence.AddAISequence(enemyShipUnitController, AIProcess);
    }

    /// <summary>
    /// 获取ai顺序
    /// </summary>
    public AIProcess GetAIProcess(EnemyShipUnitController enemyShipUnitController)
    {
        // Returns null for a unit with no entry; AddAIPowers, ReplaceNextAIPowers and
        // InsertNextAIPowers index the dictionary directly and throw KeyNotFoundException for such
        // a unit.
        if (AISequence.sequnce.ContainsKey(enemyShipUnitController))
        {
            return AISequence.sequnce[enemyShipUnitController];
        }
        return null;
    }

    public void ReOrderAIProcess(EnemyShipUnitController enemyShipUnitController, int order)
    {
        var AIProcess = GetAIProcess(enemyShipUnitController);
        if (AIProcess != null)
        {
            AIProcess.AIOrder = order;
            // The order value alone does nothing until ReOrder re-sorts the sequence.
            AISequence.ReOrder();
        }
    }
    
    public void AddAIPowers(EnemyShipUnitController enemyShipUnitController, AIPower AIPower)
    {
        AISequence.sequnce[enemyShipUnitController].AIPowers.Add(AIPower);
    }
    
    /// <summary>
    /// Temporarily swaps the power at slot process % count. For example, with process 5 and 3
    /// powers, slot 2 is replaced. When the new power's loadCallback fires, the original power goes
    /// back into that slot. An empty list falls through to insertion instead.
    /// </summary>
    public void ReplaceNextAIPowers(EnemyShipUnitController enemyShipUnitController, AIPower AIPower)
    {
        var AIProcess = AISequence.sequnce[enemyShipUnitController];
        if (AIProcess.AIPowers == null)
        {
            AIProcess.AIPowers = new List<AIPower>();
        }

        int order = 0;
        if (AIProcess.AIPowers.Count > 0)
        {
            order = AIProcess.process % AIProcess.AIPowers.Count;
        }
        else
        {
            InsertNextAIPowers(enemyShipUnitController, AIPower);
            return;
        }
        
        var origionAIPower = AIProcess.AIPowers[order];
        AIProcess.AIPowers[order] = AIPower;
        // Declared null first so the lambda can refer to itself and unsubscribe, which makes the
        // restore run only once.
        System.Action callback = null;
        callback = () =>
        {
            AIProcess.AIPowers[order] = origionAIPower;
            AIPower.loadCallback -= callback;
        };
        AIPower.loadCallback += callback;
    }
    
    /// <summary>
    /// Inserts the power at process % count (0 for an empty list), so it is the next power in the
    /// cycle; for example, process 4 with 3 powers inserts at index 1. After it loads, the power is
    /// removed and process drops by one to match the shorter list.
    /// </summary>
    public void InsertNextAIPowers(EnemyShipUnitController enemyShipUnitController, AIPower AIPower)
    {
        var AIProcess = AISequence.sequnce[enemyShipUnitController];
        if (AIProcess.AIPowers == null)
        {
            AIProcess.AIPowers = new List<AIPower>();
        }
        
        int orderIndex = 0;
        if (AIProcess.AIPowers.Count > 0)
        {
            orderIndex = AIProcess.process % AIProcess.AIPowers.Count;
        }
        
        AIProcess.AIPowers.Insert(orderIndex, AIPower);
        System.Action callback = null;
        callback = () =>
        {
            AIProcess.AIPowers.Remove(AIPower);
            AIProcess.process--;
            AIPower.loadCallback -= callback;
        };
        AIPower.loadCallback += callback;
    }
    
    /// <summary>
    /// The start, end and win yells read their keys from the EnemyShipData ship definition.
    /// </summary>
    public void YellStart()
    {
        Yell((shipData as EnemyShipData).dataShip.StartYell);
    }

    public void YellEnd()
    {
        Yell((shipData as EnemyShipData).dataShip.EndYell);
    }

    public void YellWin()
    {
        Yell((shipData as EnemyShipData).dataShip.WinYell);
    }

    public void YellSurrender()
    {
        Yell(surrenderString ,1f);
    }

    public void SetSurrenderString(string set)
    {
        surrenderString = set;
    }
    
    /// <summary>
    /// Picks one key at random and yells it with the given lock length; an empty array does
    /// nothing.
    /// </summary>
    public void Yell(float timeInterval , params string[] yellStrings)
    {
        if (yellStrings.Length == 0)
        {
            return;
        }
        Yell(UtilsClass.SystemGetRandom(yellStrings.ToList()), timeInterval);
    }
    
    public void Yell(params string[] yellStrings)
    {
        if (yellStrings.Length == 0)
        {
            return;
        }
        Yell(UtilsClass.SystemGetRandom(yellStrings.ToList()), 1f);
    }
    
    /// <summary>
    /// Skipped while locked, for a null or empty key, or when yells are turned off in system
    /// settings, and none of these skips sets the lock.
    /// </summary>
    public void Yell(string yellString, float timeInterval = 1f)
    {
        if (yellLock)
            return;
        if (string.IsNullOrEmpty(yellString))
            return;
        if (!Define.systemValue.yellOn)
            return;
        this.timeInterval = timeInterval;
        // The lock is set before the panel shows, so any further Yell calls are dropped until
        // Updater releases it.
        yellLock = true;
        // The panel object is loaded once and reused; SetParent with false keeps its local
        // transform under the ship canvas.
        if (monsterYell == null)
        {
            monsterYell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.monsterYell);
            monsterYell.transform.SetParent(shipController.shipCanvas.transform, false);
        }
    
        // Sits 2 units up, with x set to the negated x of the ship centre.
        monsterYell.transform.localPosition = new Vector3(-shipData.GetShipCenter().x * 1f,2f, 0);
        
        var monsterPanel = monsterYell.GetComponent<MonsterYellPanel>();
        monsterPanel.Init((shipController.shipData as EnemyShipData).dataShip.PilotName, yellString, Define.yellTime);
        monsterPanel.Show();
    }

    /// <summary>
    /// While locked, adds frame time until it reaches timeInterval, then resets the count and
    /// unlocks; with an interval of 2 at 60 fps, this takes about 120 frames.
    /// </summary>
    public void Updater()
    {
        if (yellLock)
        {
            timeCount += Time.deltaTime;
            
            if (timeCount >= timeInterval)
            {
                timeCount = 0;
                yellLock = false;
            }
        }
    }
    
    /// <summary>
    /// Seconds accumulated since the lock was set; reset to 0 on unlock.
    /// </summary>
    private float timeCount;
    
    
}
