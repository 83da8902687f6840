/*
 * When shown, copies the normal and CD power and power-color weight lists out of the PowerManager
 * singleton into lists owned by this panel. It then hands each pair to CorePanel.Refresh, together
 * with its two parent transforms and the item and empty-slot lists the panel keeps between calls.
 * After both refreshes, every item in the four item lists has its newEffect object switched off.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BattleCorePanel : BasePanel
{
    /// <summary>
    /// Parents for the normal set; the CD set is drawn under powerCDBase and powerColorCDBase
    /// instead.
    /// </summary>
    public Transform powerBase;
    public Transform powerColorBase;
    public Transform powerCDBase;
    public Transform powerColorCDBase;

    /// <summary>
    /// Fields rather than locals, so the same list objects go into CorePanel.Refresh on every Show
    /// and are read afterwards to clear newEffect.
    /// </summary>
    private List<ItemPower> itemPowers = new List<ItemPower>();
    private List<ItemPowerColor> itemPowerColors = new List<ItemPowerColor>();
    private List<GameObject> itemPowerEmptys = new List<GameObject>();
    private List<GameObject> itemPowerColorEmptys = new List<GameObject>();

    private List<ItemPower> itemCDPowers = new List<ItemPower>();
    private List<ItemPowerColor> itemCDPowerColors = new List<ItemPowerColor>();
    private List<GameObject> itemCDPowerEmptys = new List<GameObject>();
    private List<GameObject> itemCDPowerColorEmptys = new List<GameObject>();

    /// <summary>
    /// Separate list objects filled from the cores, so Refresh is given the panel's lists and not
    /// the core's own list instances.
    /// </summary>
    private List<PowerWeight> powerWeightsLocal = new List<PowerWeight>();
    private List<PowerColorWeight> powerColorWeightsLocal = new List<PowerColorWeight>();
    private List<PowerWeight> powerWeightsCDLocal = new List<PowerWeight>();
    private List<PowerColorWeight> powerColorWeightsCDLocal = new List<PowerColorWeight>();

    public override void Show()
    {
        base.Show();
        // 拷贝原始数据
        powerWeightsLocal.Clear();
        powerColorWeightsLocal.Clear();
        powerWeightsCDLocal.Clear();
        powerColorWeightsCDLocal.Clear();

        foreach (var item in Singleton<PowerManager>.Instance().powerCore.powerWeights)
        {
            powerWeightsLocal.Add(item);
        }
        foreach (var item in Singleton<PowerManager>.Instance().powerCore.powerWeightsCD)
        {
            powerWeightsCDLocal.Add(item);
        }

        foreach (var item in Singleton<PowerManager>.Instance().powerColorCore.powerColorWeights)
        {
            powerColorWeightsLocal.Add(item);
        }
        foreach (var item in Singleton<PowerManager>.Instance().powerColorCore.powerColorWeightsCD)
        {
            powerColorWeightsCDLocal.Add(item);
        }

        // Called once for the normal set and once for the CD set, each with its own transforms and
        // item lists, so the two sets never share slots.
        CorePanel.Refresh(powerWeightsLocal, powerColorWeightsLocal,
         powerBase, powerColorBase,
          itemPowers, itemPowerEmptys,
          itemPowerColors, itemPowerColorEmptys, null);

        CorePanel.Refresh(powerWeightsCDLocal, powerColorWeightsCDLocal,
            powerCDBase, powerColorCDBase,
            itemCDPowers, itemCDPowerEmptys,
            itemCDPowerColors, itemCDPowerColorEmptys, null);

        // 最后清除新获得的提示
        foreach (var item in itemPowers)
        {
            // Runs only after both Refresh calls, so it covers the items those calls have just
            // placed in the lists.
            item.newEffect.SetActive(false);
        }
        foreach (var item in itemPowerColors)
        {
            item.newEffect.SetActive(false);
        }
        foreach (var item in itemCDPowers)
        {
            item.newEffect.SetActive(false);
        }
        foreach (var item in itemCDPowerColors)
        {
            item.newEffect.SetActive(false);
        }
    }
}
