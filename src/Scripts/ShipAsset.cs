/*
 * Serializable ship definitions. A ScriptableObject base holds size, center and a coordinate list.
 * Player and enemy subclasses each add their own list of cell assets. The enemy one also carries a
 * controller name, move and notice round counts, and arrays of moves and notice flags.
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
public class EnemyShipAsset : ShipAsset
{
    public string controller; // 敌人控制器
    public int moveRound; // 移动回合
    public int noticeRound; // 提醒回合
    /// <summary>
    /// Each subclass declares its own cell list with its own element type, so the base class keeps
    /// no cell list of its own.
    /// </summary>
    public List<EnemyShipCellAsset> shipCellAssets = new List<EnemyShipCellAsset>();
    public Moves[] moves = new Moves[] { };
    public bool[] notices = new bool[] { };

    public EnemyShipAsset()
    {
    }
}

[Serializable]
public class PlayerShipAsset : ShipAsset
{
    public List<PlayerShipCellAsset> shipCellAssets = new List<PlayerShipCellAsset>();
}

[Serializable]
public class PlayerShipCellAsset : ShipCellAsset
{
    public PlayerShipCellAsset() { }

    public PlayerShipCellAsset(int unitID, int unitLv, ShadowDir shadowDir, string comment) : base(unitID, unitLv, shadowDir)
    {

    }
}

// ShipAsset 基类
[Serializable]
public class ShipAsset : ScriptableObject
{
    [HideInInspector] public Vector2Int Size; // 大小
    [HideInInspector] public Vector2Int ShipCenter; // 中心
    public List<Vector2Int> coors = new List<Vector2Int>();
}
