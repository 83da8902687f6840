/*
 * Offers a choice of 3 random talents when its own treasure is added. If the wanted process is not
 * yet initialized, the offer waits for the startProcessAfter event, whose handler unsubscribes
 * itself after one use. RemoveListener also unsubscribes, so a removed skill does not open the
 * choice later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 获得宝物时，生成3个1级天赋供玩家选择
/// </summary>
public class TS_GetRandomTalent : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure != itemTreasure)
            return;
        if (!Singleton<WantedManager>.Instance().wantedProcess.inited)
        {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.startProcessAfter, StartProcessAfter);
        }
        else
        {
            CreateChoicePanel();
        }
    }
    private void CreateChoicePanel()
    {
        List<Tool.Database.DataTalent> list = RandomTypes.RandomRandomTalent(3);
        Singleton<WantedManager>.Instance().ShowTalentChioce(list);
    }

    private void StartProcessAfter()
    {
        CreateChoicePanel();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startProcessAfter, StartProcessAfter);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startProcessAfter, StartProcessAfter);
    }
}
