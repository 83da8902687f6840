/*
 * Lists the achievements from the current save in a grid. Awake finds the grid and runs
 * CheckSteamWithLocalDatas once. Each Show rebuilds the visible slots.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class AchievementDicPanel : BasePanel
{
    GridLayoutGroup slotBase;
    protected override void Awake()
    {
        base.Awake();
        slotBase = GetController<GridLayoutGroup>("SlotBase");
        AchievementManager.Instance().CheckSteamWithLocalDatas();
    }
    System.Collections.Generic.List<AchievementSlot> slotList = new System.Collections.Generic.List<AchievementSlot>();
    public override void Show()
    {
        base.Show();
        var datas = SaveManager.Instance().saveDataPack.GetCurrentData().achievementDatas;
        // Every existing slot is hidden first, so entries missing from this save stay hidden.
        foreach (var item in slotList)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in datas)
        {
            //加载进度信息
            if (DataAchievementManager.Instance().GetDataByID(item.id) != null)
            {
                slotList.CreateResourcesByLowUse(slotBase.transform, FilePath.achievementSlot).Init(item);
            }
        }
    }
}
