/*
 * On process init, collects those of five fixed treasure ids that are still in the run's treasure
 * pool. If at least args[0] remain, it grants args[0] of them picked at random; with fewer, it
 * grants none and does not blink.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class TA_ShopMaster : TalentSkill, IProcessInited
{
    List<int> treasures = new List<int>();

    public void OnProcessInited()
    {
        Add(3023);
        Add(3026);
        Add(3034);
        Add(3018);
        Add(914);

        if (treasures.Count >= args[0])
        {
            foreach (var item in UtilsClass.RandomValues(treasures, args[0]))
            {
                Singleton<ItemManager>.Instance().AddTreasure(item);
            }
            Blink();
        }
    }

    /// <summary>
    /// Only ids whose treasure data is still in the pool are kept.
    /// </summary>
    void Add(int id)
    {
        var t = Tool.Database.DataTreasureManager.Instance().GetDataByID(id);
        if (Singleton<WantedManager>.Instance().wantedProcess.treasurePool.Contains(t))
        {
            treasures.Add(id);
        }
    }
}
