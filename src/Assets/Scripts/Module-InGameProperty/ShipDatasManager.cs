using System.Collections.Generic;
using UnityEngine;

public class ShipDatasManager : Singleton<ShipDatasManager>
{
    // save all player ship data in this game,this should be created only once as the data will last in
    // the whole game session
    private Dictionary<int, PlayerShipData> playerShipDatas = new();

    public PlayerShipData currentPlayerShipData;

    public PlayerPilotData currentPilotData;


    public void InitPlayerShipDatas()
    {
        playerShipDatas.Clear();
        foreach (var item in Tool.Database.DataShipManager.Instance().GetDataList())
        {
            PlayerShipData temp = new PlayerShipData(item.ID);
            playerShipDatas.Add(item.ID, temp);
        }
    }

    public PlayerShipData GetPlayerShipDataByID(int ID)
    {
        if (playerShipDatas.ContainsKey(ID))
        {
            return playerShipDatas[ID];
        }
        return null;
    }

    public void Clear()
    {
        currentPlayerShipData = null;

        if (currentPilotData!=null)
        {
            // remove all event acting on pilot

            currentPilotData.ClearListener();
        }
        currentPilotData = null;
    }

    public void RemoveTalentListener()
    {
        if (currentPilotData != null)
        {
            // remove all event acting on pilot

            currentPilotData.ClearListener();
        }
    }

}
