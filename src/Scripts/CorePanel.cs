/*
 * Builds the core panel's two item grids, one for power values and one for power colors, from the
 * current player ship's weight lists, and rerolls those power values when the reset button is
 * clicked. Show and Awake call the instance Refresh, which passes the ship data and this panel's
 * parents and item lists to the static Refresh; the static method can also be called with other
 * lists. When a target weight is passed, its value goes into static queues that LateUpdate reads
 * to play effects on the matching items and then empties. OnClick charges coins only after a
 * differing combination has been picked, then replaces the ship's power weights with it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CorePanel:BasePanel
{
    //power的UI
    public Transform powerBase;
    public Transform powerColorBase;
    
    public Button resetPoint;
    
    /// <summary>
    /// Item lists handed to the creation helpers in the static Refresh; LateUpdate searches
    /// itemPowers and itemPowerColors to find which items play an effect.
    /// </summary>
    List<ItemPower> itemPowers = new List<ItemPower>();
    List<ItemPowerColor> itemPowerColors = new List<ItemPowerColor>();
    
    List<GameObject> itemPowerEmptys = new List<GameObject>();
    List<GameObject> itemPowerColorEmptys = new List<GameObject>();

    protected override void Awake()
    {
        base.Awake();
        
        Init();
    }

    public override void Show()
    {
        // The panel is hidden again if the core tutorial is not finished, but the reset button and
        // both grids are still refreshed either way.
        base.Show();
        
        //核心教程未完成
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_CorePanel))
        {
            Hide();
        }
        
        RefreshResetPoint();
        
        Refresh();
    }

    public void RefreshResetPoint()
    {
        if (Define.defineValue.resetPoint)
        {
            resetPoint.gameObject.SetActive(true);
        }
        else
        {
            resetPoint.gameObject.SetActive(false);
        }
    }

    public void Refresh(object target = null)
    {
        Refresh(
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights,
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights,
            powerBase,
            powerColorBase,
            itemPowers,
            itemPowerEmptys,
            itemPowerColors,
            itemPowerColorEmptys,
            target);
    }

    /// <summary>
    /// Hides newEffect on every item from the first build, so nothing is marked as new when the
    /// panel first appears.
    /// </summary>
    void Init()
    {
        Refresh();

        foreach (var power in itemPowers)
        {
            power.newEffect.SetActive(false);
        }

        foreach (var powerColor in itemPowerColors)
        {
            powerColor.newEffect.SetActive(false);
        }
    }

    //全局刷新方法
    public static void Refresh(
        List<PowerWeight> powerWeights,
        List<PowerColorWeight> powerColorWeights,
        Transform powerBase,
        Transform powerColorBase,
        List<ItemPower> itemPowers,
        List<GameObject> itemPowerEmptys,
        List<ItemPowerColor> itemPowerColors,
        List<GameObject> itemPowerColorEmptys,
        object target = null)
    {
        //前五个item生成
        //排序
        powerWeights.Sort((p1, p2) => p1.power.CompareTo(p2.power));
        // Both sorts work in place, so the ship data lists themselves stay in ascending order
        // after every refresh; OnClick relies on this order when it compares combinations.
        powerColorWeights.Sort((p1, p2) => p1.powerColor.CompareTo(p2.powerColor));
        
        int maxCount = 0;
        var p1num = powerWeights.Count;
        var p2num = powerColorWeights.Count;
        if (p1num < p2num)
        {
            maxCount = p2num;
        }
        else
        {
            maxCount = p1num;
        }

        // Each grid gets as many slots as the longer list, and at least 5. Example: 3 powers and 7
        // colors give 7 slots, so the power grid gets 3 items and 4 empties and the color grid
        // gets 7 items.
        if (maxCount < 5)
        {
            maxCount = 5;
        }
        
        //所有的都关闭(无论是空的还是数据的)
        Utils.UtilsClass.HideChildren(powerBase);
        Utils.UtilsClass.HideChildren(powerColorBase);
        
        for (int i = 0; i < maxCount; i++)
        {
            if (i >= p1num)
            {
                Utils.UtilsClass.CreateGameObjectByLowUse(itemPowerEmptys, powerBase, FilePath.itemPowerEmpty);
            }
            else
            {
                // The value is copied into a local so that each callback refreshes its item with
                // that slot's own value.
                int power = powerWeights[i].power;
                Utils.UtilsClass.CreateResourcesByLowUse(itemPowers, powerBase,  FilePath.itemPower,
                    (ItemPower item) =>
                    {
                        item.Refresh(power);
                    });
            }
        }

        for (int i = 0; i < maxCount; i++)
        {
            if (i >= p2num)
            {
                Utils.UtilsClass.CreateGameObjectByLowUse(itemPowerColorEmptys, powerColorBase, FilePath.itemPowerEmpty);
            }
            else
            {
                PowerColor e = powerColorWeights[i].powerColor;
                Utils.UtilsClass.CreateResourcesByLowUse(itemPowerColors, powerColorBase,  FilePath.itemPowerColor,
                    (ItemPowerColor item) =>
                    {
                        item.Refresh(e);
                    });
            }
        }
        
        //排序显示
        for (int i = 0; i < itemPowerEmptys.Count; i++)
        {
            itemPowerEmptys[i].transform.SetAsLastSibling();
        }
        for (int i = 0; i < itemPowerColorEmptys.Count; i++)
        {
            itemPowerColorEmptys[i].transform.SetAsLastSibling();
        }

        // Only a PowerWeight or PowerColorWeight target is queued; any other object is ignored.
        if (target != null)
        {
            if (target is PowerWeight)
            {
                refreshPointList.Add((target as PowerWeight).power);
            }
            else if (target is PowerColorWeight)
            {
                refreshColorList.Add((target as PowerColorWeight).powerColor);
            }
        }
    }

    /// <summary>
    /// These queues are static, so a target queued by any call reaches every CorePanel's
    /// LateUpdate, and the first one to run empties them.
    /// </summary>
    static List<int> refreshPointList = new List<int>();
    static List<PowerColor> refreshColorList = new List<PowerColor>();

    /// <summary>
    /// 核心的特效刷新
    /// </summary>
    private void LateUpdate()
    {
        if (refreshPointList.Count > 0)
        {
            //刷新特效
            for (int i = itemPowers.Count - 1; i >= 0; i--)
            {
                // Each match removes one copy of the value, so two items sharing a value with one
                // queued copy give only the higher-index item an effect. Clear then drops any
                // value that no item matched.
                if (refreshPointList.Contains(itemPowers[i].power))
                {
                    itemPowers[i].Effect();
                    refreshPointList.Remove(itemPowers[i].power);
                }
            }
            refreshPointList.Clear();
        }

        if(refreshColorList.Count > 0)
        {
            //刷新特效
            for (int i = itemPowerColors.Count - 1; i >= 0; i--)
            {
                if (refreshColorList.Contains(itemPowerColors[i].powerColor))
                {
                    itemPowerColors[i].Effect();
                    refreshColorList.Remove(itemPowerColors[i].powerColor);
                }
            }
            refreshColorList.Clear();
        }
    }
    
    public void SetActive(bool status)
    {
        // Interactable is only changed while the reset button is shown, as set by
        // RefreshResetPoint.
        if (!resetPoint.gameObject.activeSelf)
        {
            return;
        }
        
        if (status)
        {
            resetPoint.interactable = true;
        }
        else
        {
            resetPoint.interactable = false;
        }
    }
    
    protected override void OnClick(string btnName)
    {
        if (btnName == "ResetPoint")
        {
            // Example: current powers [2,3,5] ask for combinations of 3 values between 1 and 9
            // that sum to 10.
            var originNum = 0;
            var originCount = 0;
            foreach (var power in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
            {
                originNum += power.power;
                originCount++;
            }
            var result =
                Utils.UtilsClass.RandomNumByRangeAndTotalAndNum(1, 9, originNum, originCount, 20, true);
            //取出跟目前数值相同的组合
            int index = -1;
            var l1 = new List<int>();
            foreach (var power in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
            {
                l1.Add(power.power);
            }

            // Finds a combination equal to the current powers element by element, so that it can
            // be removed and the reroll always changes something.
            foreach (var l2 in result)
            {
                for (int i = 0; i < l2.Count; i++)
                {
                    if (l2[i] != l1[i])
                    {
                        break;
                    }

                    if (i == l2.Count - 1)
                    {
                        index = result.IndexOf(l2);
                        break;
                    }
                }

                if (index != -1)
                {
                    break;
                }
            }

            if (index != -1)
            {
                result.RemoveAt(index);
            }

            // These returns come before CostCoin, so no coin is spent when no different
            // combination exists.
            if (result.Count == 0)
            {
                return;
            }
            
            var newNum = Utils.UtilsClass.GetRandom(result);
            
            if (newNum.Count == 0)
            {
                return;
            }
            
            if (!Singleton<WantedManager>.Instance().wantedProcess.CostCoin(2))
            {
                Singleton<UIManager>.Instance().ShowTips("Talent/CoinNoEnough");
                return;
            }

            //直接重新分配
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.ClearCore();
            foreach (var num in newNum)
            {
                Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(num);
            }
        }
    }
}
