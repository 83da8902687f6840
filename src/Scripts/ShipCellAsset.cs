/*
 * Serializable descriptions of a ship cell record which unit sits there, its level and its shadow
 * direction, and an enemy variant adds an AI order and a list of AI powers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;
using DG.Tweening;
using VInspector;
using Utils;
using Lean.Localization;

[Serializable]
public class EnemyShipCellAsset: ShipCellAsset
{
    // AI 行动
    public int AIOrder;
    public int AIPowersCount;
    public bool fold = false;
    public bool loadPreview = false;
    public List<AIPower> AIPowers = new List<AIPower>();

    public EnemyShipCellAsset(int unitID, int unitLv, ShadowDir shadowDir, List<AIPower> AIPowers, int AIOrder) : base(unitID, unitLv, shadowDir)
    {
        this.AIOrder = AIOrder;
        this.AIPowers = AIPowers;
        // The count is taken once here, so later changes to AIPowers do not update it.
        AIPowersCount = AIPowers.Count;
    }
}

[Serializable]
public class ShipCellAsset
{
    public int unitID; // UnitAsset.asset 的主键
    public int unitLv = 1; // 单元等级
    public ShadowDir shadowDir = ShadowDir.Center;

    /// <summary>
    /// The field initializers leave unitLv at 1 and shadowDir at Center.
    /// </summary>
    public ShipCellAsset() { }

    public ShipCellAsset(int unitID, int unitLv, ShadowDir shadowDir)
    {
        this.unitID = unitID;
        this.unitLv = unitLv;
        this.shadowDir = shadowDir;
    }
}
