/*
 * Runs one enemy turn from the scripted data. AddAISequence queues each unit's AIProcess in a
 * cache, and SequenceStartCo merges that cache into the active dictionary at the start of the next
 * turn, then re-sorts it by AIOrder. InitMovesAndNotices must supply both scripts before
 * SequenceStartCo runs, because that coroutine reads them directly. Each turn advances every
 * counter by one. While breakTurn is positive, the move and unit actions are skipped but the
 * counters still advance.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using UnityEngine.Events;

public class AISequence
{
    public Dictionary<EnemyShipUnitController, AIProcess> sequnce = new Dictionary<EnemyShipUnitController, AIProcess>();
    public Dictionary<EnemyShipUnitController, AIProcess> sequnceChache = new Dictionary<EnemyShipUnitController, AIProcess>();
    public MoveProcess sequnceMoves;
    public NoticeProcess sequnceNotices;
    public EnemyShipController shipController;
    /// <summary>
    /// Number of turns left to skip; each skipped turn lowers it by one.
    /// </summary>
    public int breakTurn;


    public void InitMovesAndNotices(MoveProcess moveProcess, NoticeProcess noticeProcess)
    {
        sequnceMoves = moveProcess;
        sequnceNotices = noticeProcess;
    }

    public void AddAISequence(EnemyShipUnitController enemyShipUnitController, AIProcess AIProcess)
    {
        // A later call for the same unit replaces the queued process.
        if (!sequnceChache.ContainsKey(enemyShipUnitController))
        {
            sequnceChache.Add(enemyShipUnitController, AIProcess);
        }
        else
        {
            sequnceChache[enemyShipUnitController] = AIProcess;
        }
    }

    public void ReOrder()
    {
        // Rebuilds the dictionary from entries sorted by ascending AIOrder; OrderBy is stable, so
        // entries with equal AIOrder keep their previous relative order.
        sequnce = sequnce.OrderBy(item => item.Value.AIOrder).ToDictionary(p => p.Key, o => o.Value);
    }

    public IEnumerator SequenceStartCo()
    {
        // The enemy-turn banner is shown only on turns that are not skipped.
        if (breakTurn <= 0)
        {
            Singleton<UIManager>.Instance().ShowPanel<BattleTips>(FilePath.battleEnemyTurn, UI_Layer.Top, panel =>
            {
                panel.Refresh(2);
            },false);
        }

        yield return StaticTool.WaitForSeconds(1f);

        if (sequnceChache.Count > 0)
        {
            foreach (var item in sequnceChache)
            {
                // A unit already active keeps its current process and counter, and its cached
                // entry is discarded by the Clear below.
                if (!sequnce.ContainsKey(item.Key))
                {
                    sequnce.Add(item.Key, item.Value);
                }
            }
            sequnceChache.Clear();
            ReOrder();
        }

        if (sequnceNotices.notices.Count > 0)
        {
            // Example: with 3 notices and process 4, index 1 is checked.
            var currentNotice = sequnceNotices.process % sequnceNotices.notices.Count;
            if (sequnceNotices.notices[currentNotice])
            {
                shipController.shipVisual.barPanel.SetNoticeEnable();
            }
            sequnceNotices.process++;
        }

        // On a skipped turn nothing moves or loads, but the counters still advance so the scripts
        // stay in step with the turn count.
        if (breakTurn > 0)
        {
            breakTurn--;
            sequnceMoves.process++;
            foreach (var item in sequnce)
            {
                item.Value.process = item.Value.process + 1;
            }
        }
        else
        {
            if (sequnceMoves.moves.Count > 0)
            {
                // Example: with moves [Up, Null] and process 3, order is 1, so the ship stays put.
                var order = sequnceMoves.process % sequnceMoves.moves.Count;
                switch (sequnceMoves.moves[order])
                {
                    case Moves.Up:
                        shipController.OnMove(1);
                        yield return StaticTool.WaitForSeconds(Define.MoveInterval);
                        break;
                    case Moves.Down:
                        shipController.OnMove(-1);
                        yield return StaticTool.WaitForSeconds(Define.MoveInterval);
                        break;
                    case Moves.Null:
                        break;
                }
                sequnceMoves.process++;
            }

            // Units act one at a time; each unit's load coroutine finishes before the next unit
            // starts.
            foreach (var item in sequnce)
            {
                if (item.Key == null)
                    continue;

                // An inactive unit skips its load but still advances its counter below.
                if (item.Key.shipUnitActive)
                {
                    yield return LoadToShipUnit(item.Key, item.Value);
                }
                // The counter is incremented before the preview check, so that check reads the
                // step for the next turn.
                item.Value.process = item.Value.process + 1;

                if (item.Value.loadPreview)
                {
                    if (item.Value.AIPowers.Count > 0)
                    {
                        if (item.Value.AIPowers[item.Value.process % item.Value.AIPowers.Count].aiPowerDatas.Count > 0)
                        {
                            item.Key.AddBuff<Buff_ReadyToLoad>();
                        }
                    }
                }
            }
        }

        yield return SequenceEndCo();
    }

    public IEnumerator LoadToShipUnit(EnemyShipUnitController enemyShipUnitController, AIProcess AIProcess)
    {
        var aiPower = AIProcess.AIPowers;
        if (aiPower != null && aiPower.Count > 0)
        {
            // Example: with 3 steps and process 5, step 2 is used.
            var order = AIProcess.process % AIProcess.AIPowers.Count;
            bool useSkill = false;
            foreach (var item in aiPower[order].aiPowerDatas)
            {
                // Entries with power 0 or less are skipped. useSkill records whether anything
                // visible happened and controls whether the hover is shown.
                if(item.power > 0)
                {
                    enemyShipUnitController.LoadEnergy(new EnergyData(item.power, item.powerColor));
                    useSkill = true;
                }
            }
            if (aiPower[order].useSkill)
            {
                enemyShipUnitController.shipUnitSkillActiveHandler.Use();
                useSkill = true;
            }
            if (useSkill)
            {
                enemyShipUnitController.shipUnitVisual.ShowSkillHover(false);
                // The hover stays up for Define.AIInterval seconds before it is hidden.
                yield return StaticTool.WaitForSeconds(Define.AIInterval);
                enemyShipUnitController.shipUnitVisual.HideSkillHover(false);
            }
            if  (aiPower[order].loadCallback != null)
            {
                aiPower[order].loadCallback.Invoke();
            }
        }

        yield return null;
    }

    public IEnumerator SequenceEndCo()
    {
        yield return null;
    }
}
