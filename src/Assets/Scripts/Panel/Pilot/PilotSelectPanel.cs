/*
 * Lets the player pick a pilot. Init stores the selection callback and pro, so it must run before
 * Show, which sorts pilots by pro. Show rebuilds three groups of heads from the save's unlocked,
 * in-game pilots, each group sorted by UnlockLv from lowest to highest, and fills the unlock
 * counter. Picking any head, including the random head set up with a null pilot in Awake, runs the
 * callback and hides the panel.
 */
using DG.Tweening;
using Lean.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using Utils;

public class PilotSelectPanel : BasePanel
{
    /// <summary>
    /// These heads are a reusable pool. Show deactivates all of them, and CreatePilotHead then
    /// draws from the pool.
    /// </summary>
    public List<PilotHeadHover> pilotHeads= new List<PilotHeadHover>();
    private System.Action<DataPilot> selectAction;
    private int pro;//舰船职业

    public Transform generalContent;
    public Transform ship_1_Content;
    public Transform ship_2_Content;

    public TMPro.TextMeshProUGUI generalText;
    public TMPro.TextMeshProUGUI ship_1Text;
    public TMPro.TextMeshProUGUI ship_2Text;
    public TMPro.TextMeshProUGUI unlock;
    private List<DataPilot> general = new List<DataPilot>();
    private List<DataPilot> ship_1 = new List<DataPilot>();
    private List<DataPilot> ship_2 = new List<DataPilot>();
    public PilotHeadHover random;
    protected override void Awake()
    {
        base.Awake();
        random.Init(null, OnSelect);
    }
    public void Init(System.Action<DataPilot> selectAction,int pro)
    {
        this.selectAction = selectAction;
        this.pro = pro;
    }
    public override void Show()
    {
        base.Show();
        foreach (var item in pilotHeads)
        {
            item.gameObject.SetActive(false);
        }


        general.Clear();
        ship_1.Clear();
        ship_2.Clear();
        int shipNum = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips.Count;
        
        var pilots = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataPilots;
        foreach (var item in pilots)
        {
            if (item.unlock == true)
            {
                var data1 = DataPilotManager.Instance().GetDataByID(item.ID);
                if (data1 != null && data1.InGame==true)
                {
                    // A pilot counts as general when its Pros length equals the number of saved
                    // ships; for example, with 2 ships a Pros of length 2 is general. Otherwise it
                    // joins a ship group only if Pros contains pro and pro is 7 (ship_1) or 77
                    // (ship_2). For any other pro, only general pilots are listed.
                    if (data1.Pros.Length == shipNum)
                    {
                        general.Add(data1);
                    }
                    else
                    {
                        if (data1.Pros.Contains(pro) && pro == 7)
                        {
                            ship_1.Add(data1);
                        }
                        if (data1.Pros.Contains(pro) && pro == 77)
                        {
                            ship_2.Add(data1);
                        }
                    }
                }

            }
        }
        general.Sort((DataPilot data, DataPilot target) =>
        {
            return data.UnlockLv.CompareTo(target.UnlockLv);
        });
        ship_1.Sort((DataPilot data, DataPilot target) =>
        {
            return data.UnlockLv.CompareTo(target.UnlockLv);
        });
        ship_2.Sort((DataPilot data, DataPilot target) =>
        {
            return data.UnlockLv.CompareTo(target.UnlockLv);
        });

        // An empty ship group hides both its header (the label's parent) and its content.
        if (ship_1.Count == 0)
        {
            ship_1Text.transform.parent.gameObject.SetActive(false);
            ship_1_Content.gameObject.SetActive(false);
        }
        else
        {
            ship_1Text.transform.parent.gameObject.SetActive(true);
            ship_1_Content.gameObject.SetActive(true);
        }
        if (ship_2.Count == 0)
        {
            ship_2Text.transform.parent.gameObject.SetActive(false);
            ship_2_Content.gameObject.SetActive(false);
        }
        else
        {
            ship_2Text.transform.parent.gameObject.SetActive(true);
            ship_2_Content.gameObject.SetActive(true);
        }
        int lv = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV;

        // totalNum counts listed pilots whose UnlockLv is at or below the save's totalLV.
        // shipPilotNum counts every in-game pilot in the database whose Pros contains pro, whether
        // or not the save has unlocked it. They fill {0} and {1} of DicPanel/Unlock.
        int totalNum = 0;
        int shipPilotNum = 0;

        var db = DataPilotManager.Instance().GetDataListByInGame(true);
        foreach (var item in db)
        {
            if (item.Pros.Contains(pro))
            {
                shipPilotNum += 1;
            }
        }
        foreach (var item in general)
        {
            if (item.UnlockLv <= lv)
            {
                totalNum += 1;
            }
            CreatePilotHead(item, generalContent);
        }
        foreach (var item in ship_1)
        {
            if (item.UnlockLv <= lv)
            {
                totalNum += 1;
            }
            CreatePilotHead(item, ship_1_Content);
        }
        foreach (var item in ship_2)
        {
            if (item.UnlockLv <= lv)
            {
                totalNum += 1;
            }
            CreatePilotHead(item, ship_2_Content);
        }
        generalText.text = LeanLocalization.GetTranslationText("PilotShowCasePanel/GeneralPilot");
        // The IDs 7 and 77 match the pro values that fill ship_1 and ship_2. Each header shows
        // that ship's localized name.
        int id = 7;
        ship_1Text.text = string.Format(LeanLocalization.GetTranslationText("PilotShowCasePanel/ShipPilot"), LeanLocalization.GetTranslationText(DataShipManager.Instance().GetDataByID(id).Name));
        id = 77;
        ship_2Text.text = string.Format(LeanLocalization.GetTranslationText("PilotShowCasePanel/ShipPilot"), LeanLocalization.GetTranslationText(DataShipManager.Instance().GetDataByID(id).Name));
        
        unlock.text = string.Format(LeanLocalization.GetTranslationText("DicPanel/Unlock"), totalNum, shipPilotNum);
    }

    
    /// <summary>
    /// A head is taken or created under content from the pilotHeads pool, and Init wires its click
    /// to OnSelect.
    /// </summary>
    public void CreatePilotHead(DataPilot dataPilot, Transform content)
    {
        PilotHeadHover script = UtilsClass.CreateResourcesByLowUse<PilotHeadHover>(pilotHeads, content, FilePath.pilotHead);
        script.Init(dataPilot, OnSelect);
    }
    
    /// <summary>
    /// OnSelect runs the callback before Hide. With no callback set, it only hides the panel.
    /// </summary>
    private void OnSelect(DataPilot dataPilot)
    {
        if (selectAction != null)
            selectAction(dataPilot);

        Hide();
    }
    /// <summary>
    /// Only a click on "BlockPanel" closes the panel without making a selection.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        if (btnName == "BlockPanel")
            Hide();
    }
}
