/*
 * Serializable data types for scripted enemy behaviour. An AIPower is one step: a list of colored
 * power amounts to load, plus a flag to fire the unit's skill. An AIProcess holds a list of such
 * steps for one unit, with a sort key and a preview flag. MoveProcess and NoticeProcess hold the
 * ship's move and notice scripts. Each carries a process counter that AISequence advances once per
 * turn and reads modulo the list length, so every script loops.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class AIPowerData
{
    public int power;
    public PowerColor powerColor;
    public AIPowerData(int power, PowerColor powerColor) {
        this.power = power;
        this.powerColor = powerColor;
    }
}
[Serializable]
public class AIPower
{
    public List<AIPowerData> aiPowerDatas;
    public bool useSkill;
    public int aiPowerDataCount;
    /// <summary>
    /// If set, AISequence.LoadToShipUnit invokes this after applying the step's energy and skill.
    /// </summary>
    public Action loadCallback;

    /// <summary>
    /// Keeps the passed list itself rather than a copy, and leaves useSkill false.
    /// </summary>
    public AIPower(List<AIPowerData> aiPowerDatas)
    {
        this.aiPowerDatas = aiPowerDatas;
    }

    /// <summary>
    /// Copies the arguments into a new list, which is empty when no arguments are given; useSkill
    /// stays false.
    /// </summary>
    public AIPower(params AIPowerData[] aiPowerData)
    {
        aiPowerDatas = new List<AIPowerData>();
        for (int i = 0; i < aiPowerData.Length; i++)
        {
            aiPowerDatas.Add(aiPowerData[i]);
        }
    }

    public AIPower(bool useSkill, params AIPowerData[] aiPowerData)
    {
        this.useSkill = useSkill;
        aiPowerDatas = new List<AIPowerData>();
        for (int i = 0; i < aiPowerData.Length; i++)
        {
            aiPowerDatas.Add(aiPowerData[i]);
        }
    }
}
[Serializable]
public class AIProcess
{
    public List<AIPower> AIPowers;
    /// <summary>
    /// Sort key: AISequence.ReOrder runs units in ascending AIOrder.
    /// </summary>
    public int AIOrder;
    /// <summary>
    /// Step counter that may grow past AIPowers.Count; the current step is process %
    /// AIPowers.Count.
    /// </summary>
    public int process;
    /// <summary>
    /// When true, after each load AISequence adds Buff_ReadyToLoad if the next step has any power
    /// entries.
    /// </summary>
    public bool loadPreview;

    public AIProcess(List<AIPower> AIPowers, int AIOrder, bool loadPreview)
    {
        this.AIPowers = AIPowers;
        this.AIOrder = AIOrder;
        this.loadPreview = loadPreview;
    }
}

[Serializable]
public class MoveProcess
{
    public List<Moves> moves;
    public int process;

    public MoveProcess(List<Moves> moves, int process = 0)
    {
        this.moves = moves;
        this.process = process;
    }
}

[Serializable]
public class NoticeProcess
{
    public List<bool> notices;
    public int process;

    public NoticeProcess(List<bool> notices, int process = 0)
    {
        this.notices = notices;
        this.process = process;
    }
}
