/*
 * When its own treasure is added, turns on the global choose-all-treasures flag and updates any
 * choice panels that are already open, so the change applies to them at once.
 */
using System.Collections.Generic;
using Febucci.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
public class TS_ChoiseAllTreasure : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure != this.itemTreasure)
            return;
        Define.defineValue.chooseTreasureAll = true;
        List<ChoicePanel> list = Singleton<UIManager>.Instance().GetAllPanelWithType<ChoicePanel>();
        if (list.Count > 0)
        {
            foreach (var item in list)
            {
                if (item != null && item.gameObject.activeSelf && item.rewardCells.Count > 0)
                {
                    foreach (var cB in item.rewardCells)
                    {
                        if (cB is RewardTreasureCell)
                        {
                            // As soon as one treasure reward cell is found, the panel's remaining
                            // pick count becomes one less than its cell count; for example, 3
                            // cells give times = 2.
                            item.times = item.rewardCells.Count - 1;
                            break;
                        }
                    }
                }
            }
        }
    }
}
