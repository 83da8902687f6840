/*
 * Offers a redistribution of the ship's power points. It sums the current power weights, generates
 * splits of that total over the same number of weights, and shows one split in the description.
 * The split list is static, so it is built only on the event's first init (counter -1), and later
 * inits share it. Each init takes and removes one random split. Do then replaces the ship's cores
 * with the chosen values.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;



public class OC_RandomPowerByCurrentTotalAndNum : OptionContent
{

    /// <summary>
    /// Shared by every instance. A split taken here stays gone for later options until this event's
    /// counter is back at -1.
    /// </summary>
    static List<List<int>> list = new();
    List<int> result;
    public override void OnOptionInit(ref string des)
    {
        //-1代表从没执行过
        int times = GetDicValue(option.eventID);

        //计算当前的动能总和和加点数量
        int numCurrent = 0;
        // Example: powers 4 and 2 give totalCurrent 6 and numCurrent 2, so the generator is asked
        // for splits of 6 into two values.
        int totalCurrent = 0;
        foreach (var item in ShipDatasManager.Instance().currentPlayerShipData.powerWeights)
        {
            totalCurrent += item.power;
            numCurrent++;
        }


        if (times == -1)
        {
            list.Clear();
            list = UtilsClass.RandomNumByRangeAndTotalAndNum(1, 9, totalCurrent, numCurrent, 20);


            //计数器设置初值
            SetDicValue(option.eventID, 1);


            //比对随机到的数组是否有完全重复的项，有则去除
            int repeatIndex = -1;
            List<int> currentPowers = new();
            foreach (var item in ShipDatasManager.Instance().currentPlayerShipData.powerWeights)
            {
                currentPowers.Add(item.power);
            }


            foreach (var item in list)
            {
                // A split that equals the current powers at every index would change nothing, so
                // the first such match is dropped. The loop ends as soon as one index differs.
                for (int k = 0; k < item.Count; k++)
                {
                    if (item[k] != currentPowers[k])//一旦发现不相等就退出循环
                        break;
                    if (k == (item.Count - 1))//到最后一次循环是一致的，片该列下标
                    {
                        repeatIndex = list.IndexOf(item);
                        break;
                    }
                }
                if (repeatIndex != -1)//找到一个即可退出
                    break;
            }
            if (repeatIndex != -1)
                list.RemoveAt(repeatIndex);
        }
        if (list.Count == 0)
        {
            option.isHide = true;
            return;
        }


        result = list.GetRandom();//从这些随机结果里随机一个

        if (result.Count == 0)
        {
            option.isHide = true;
            return;
        }


        // Removing the pick keeps the next option built from this list from showing the same
        // split.
        list.Remove(result);


        string finalResult = null;

        // Joins the values with '/', so 3, 5, 2 becomes "3/5/2". Appending to the null start acts
        // like appending to an empty string.
        for (int i = 0; i < result.Count; i++)
        {
            if (i != result.Count - 1)
            {
                finalResult += result[i].ToString() + '/';
            }
            else
            {
                finalResult += result[i].ToString();
            }
        }

        ReplayceOrder(ref des, finalResult);
    }
    public override void Do()
    {
        //把原核心去除，加新核心
        if (result.Count == 0)
            return;

        ShipDatasManager.Instance().currentPlayerShipData.ClearCore();

        foreach (var item in result)
        {
            ShipDatasManager.Instance().currentPlayerShipData.AddPowerWeight(item);
            UIManager.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), item));

        }
    }
}
