/*
 * Tracks whether anything other than a steal was bought during a shop visit. Leaving without such
 * a purchase offers a choice from treasureChoiceNum + 1 treasures limited to rarity 1. except
 * gathers the IDs offered since entering the shop and is passed in to exclude them.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;

public class TA_NoShoppingTreasure : TalentSkill, IBuy, ILeavedShop, IEnterShop
{
    static List<int> except = new();

    private bool buy;

    public void OnBuy(Item item, ShopPrice shopPrice, int cost)
    {
        // Steal purchases do not count as buying.
        if (shopPrice is ShopPrice_Steal)
        {
            return;
        }
        buy = true;
    }

    public void OnEnterShop()
    {
        buy = false;
        // Entering a shop resets both the purchase flag and the exclusion list.
        except.Clear();
    }

    public void OnLeavedShop()
    {
        if (buy)
        {
            buy = false;
            //检测购买了 且不是窃取

        }
        else
        {
            var list = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum + 1, RandomRareLimit.OnlyRare_1, except);
            List<int> intList = new();
            foreach (var item in list)
            {
                intList.Add(item.ID);
                except.Add(item.ID);
            }
            ChoiceProcess choiceProcess = new ChoiceProcess(1, intList);
            Singleton<WantedManager>.Instance().SignChoiceProcess(choiceProcess);
            Singleton<WantedManager>.Instance().ShowTreasureChiocesAndSave(choiceProcess);
        }
    }
}
