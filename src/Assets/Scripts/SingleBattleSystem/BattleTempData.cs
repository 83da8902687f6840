/*
 * TempSave snapshots both UtilsClass random states, the star coin, and, as JSON, the player ship,
 * pilot, treasures and current wanted; TempLoad restores them. TempLoad relies on an earlier
 * TempSave having filled these fields. The data comes back as freshly deserialized objects, so
 * TempLoad also rebuilds the links and side effects between them: it clears the old pilot's
 * listeners and inits the new pilot's talents. It then repoints the talent skills at the new ship
 * data, clears the old treasures and re-adds each treasure's skill.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using Utils;
/// <summary>
/// 战斗临时数据的保存与恢复
/// </summary>
public static class BattleTempData
{
    static UnityEngine.Random.State state;
    static string currentPlayerShipDataJson;
    static string currentPilotDataJson;
    static string itemTreasures;
    static string wanted;
    static int coin;
    static UnityEngine.Random.State powerState;
    public static void TempSave()
    {
        state = UtilsClass.state;
        powerState = UtilsClass.state_power;
        currentPlayerShipDataJson = JsonMapper.ToJson(ShipDatasManager.Instance().currentPlayerShipData);
        currentPilotDataJson = JsonMapper.ToJson(ShipDatasManager.Instance().currentPilotData);
        itemTreasures = JsonMapper.ToJson(ItemManager.Instance().treasures);
        wanted = JsonMapper.ToJson(WantedManager.Instance().wantedProcess.currentWanted);
        coin=WantedManager.Instance().wantedProcess.starCoin;
    }
    public static void TempLoad()
    {
        UtilsClass.state = state;
        UtilsClass.state_power= powerState;
        ShipDatasManager.Instance().currentPlayerShipData = JsonMapper.ToObject<PlayerShipData>(currentPlayerShipDataJson);
        // Listeners are cleared on the outgoing pilot object before it is replaced.
        ShipDatasManager.Instance().currentPilotData.ClearListener();
        PlayerPilotData tempPilot = JsonMapper.ToObject<PlayerPilotData>(currentPilotDataJson);
        ShipDatasManager.Instance().currentPilotData = tempPilot;
        ShipDatasManager.Instance().currentPilotData.InitTalent();
        if (ShipDatasManager.Instance().currentPilotData.pilotMono != null)
        {
            ShipDatasManager.Instance().currentPilotData.pilotMono.inited = true;
        }
        WantedManager.Instance().wantedProcess.currentWanted = JsonMapper.ToObject<Wanted>(wanted);

        // The ship data was replaced by a new object above, so each talent skill is pointed at
        // that instance.
        foreach (var item in ShipDatasManager.Instance().currentPilotData.talentSkills)
        {
            item.shipData = ShipDatasManager.Instance().currentPlayerShipData;
        }

        // The old treasures are cleared before the list is swapped; each restored treasure then
        // re-adds its skill.
        ItemManager.Instance().ClearTreasure();
        ItemManager.Instance().treasures = JsonMapper.ToObject<List<ItemTreasure>>(itemTreasures);
        foreach (var item in ItemManager.Instance().treasures)
        {
            item.AddSkill();
        }
        WantedManager.Instance().wantedProcess.SetCoin(coin);
    }
}
