/*
 * At process init, grants one treasure for each pilot talent that has one and lowers max HP for
 * each rare treasure granted.
 */
using UnityEngine;

public class TA_DreamStart : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPilotData.talents)
        {
            // A talent without a dedicated treasure falls back to treasure 5000 if its talent Type
            // is 2; other such talents give nothing.
            Tool.Database.DataTreasure data = Tool.Database.DataTreasureManager.Instance().GetDataByOnlyTalent(item.id);

            if (data == null&& Tool.Database.DataTalentManager.Instance().GetDataByID(item.id).Type==2)
            {
                data= Tool.Database.DataTreasureManager.Instance().GetDataByID(5000);
            }
            
            if (data != null)
            {
                Singleton<ItemManager>.Instance().AddTreasure(data, 1);
                // A Rare 1 treasure costs args[1] max HP and a Rare 2 treasure costs args[2];
                // other rarities cost nothing.
                if (data.Rare == 1)
                {
                    Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(-args[1]);
                }
                else if (data.Rare == 2)
                {
                    Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(-args[2]);
                }
            }
        }
    }
}
