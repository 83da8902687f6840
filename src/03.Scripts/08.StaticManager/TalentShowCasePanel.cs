/*
 * Lists every in-game type-1 talent in three columns and shows how many the player has unlocked.
 * Show groups talents by their Pros ship list, sorts each group by UnlockLV, and calls
 * CreateTalent for each one. CreateTalent gets a TalentSlotAndDes through
 * UtilsClass.CreateResourcesByLowUse with the talentSlots list and fills it as locked or unlocked.
 */
using DG.Tweening.Plugins.Options;
using Lean.Localization;
using System.Collections.Generic;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class TalentShowCasePanel : BasePanel
{
    /// <summary>
    /// Slot objects handed to CreateResourcesByLowUse; all are hidden at the start of Show, before
    /// the columns are filled.
    /// </summary>
    public List<TalentSlotAndDes> talentSlots = new List<TalentSlotAndDes>();
    public Transform generalContent;
    public Transform ship_1_Content;
    public Transform ship_2_Content;
    public TextMeshProUGUI generalText;
    public TextMeshProUGUI ship_1Text;
    public TextMeshProUGUI ship_2Text;
    public TextMeshProUGUI unlock;
    private List<DataTalent> general = new List<DataTalent>();
    private List<DataTalent> ship_1 = new List<DataTalent>();
    private List<DataTalent> ship_2 = new List<DataTalent>();

    public override void Show()
    {
        base.Show();

        foreach(TalentSlotAndDes talentSlotAndDes in talentSlots)
        {
            talentSlotAndDes.gameObject.SetActive(false);
        }

        general.Clear();
        ship_1.Clear();
        ship_2.Clear();

        foreach (DataTalent dataTalent in DataTalentManager.Instance().GetDataListByType(1))
        {
            if (dataTalent.InGame == false)
            {
                continue;
            }

            // A talent listing anything other than exactly one ship goes to the general column.
            // Single-ship talents go to the column for ship 7 or 77; those for any other ship are
            // not shown.
            if (dataTalent.Pros.Length != 1)
            {
                general.Add(dataTalent);
            }
            else if (dataTalent.Pros[0] == 7)
            {
                ship_1.Add(dataTalent);
            }
            else if (dataTalent.Pros[0] == 77)
            {
                ship_2.Add(dataTalent);
            }
        }

        // Ordered by UnlockLV ascending; List.Sort is not stable, so talents with equal levels may
        // appear in any order.
        general.Sort(delegate (DataTalent data, DataTalent target)
        {
            return data.UnlockLV.CompareTo(target.UnlockLV);
        });

        ship_1.Sort(delegate (DataTalent data, DataTalent target)
        {
            return data.UnlockLV.CompareTo(target.UnlockLV);
        });

        ship_2.Sort(delegate (DataTalent data, DataTalent target)
        {
            return data.UnlockLV.CompareTo(target.UnlockLV);
        });

        // Counts use the current save's totalLV, and a talent counts as unlocked when its UnlockLV
        // equals that level. Example: 4 of 10 listed talents unlocked fills the DicPanel/Unlock
        // format with 4 and 10.
        int currentLV = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV;
        int totalTalentsCount = 0;
        int unlockCount = 0;

        foreach (DataTalent dataTalent in general)
        {
            if(dataTalent.UnlockLV <= currentLV)
            {
                unlockCount++;
            }

            totalTalentsCount++;
            CreateTalent(dataTalent, generalContent);
        }

        foreach (DataTalent dataTalent in ship_1)
        {
            if (dataTalent.UnlockLV <= currentLV)
            {
                unlockCount++;
            }

            totalTalentsCount++;
            CreateTalent(dataTalent, ship_1_Content);
        }

        foreach (DataTalent dataTalent in ship_2)
        {
            if (dataTalent.UnlockLV <= currentLV)
            {
                unlockCount++;
            }

            totalTalentsCount++;
            CreateTalent(dataTalent, ship_2_Content);
        }

        generalText.text = LeanLocalization.GetTranslationText("TalentShowCasePanel/GeneralTalent");
        // Both ship headers put the translated names of ships 7 and 77 into the same format
        // string.
        ship_1Text.text = string.Format(LeanLocalization.GetTranslationText("TalentShowCasePanel/ShipTalent"), 
            LeanLocalization.GetTranslationText(DataShipManager.Instance().GetDataByID(7).Name));
        ship_2Text.text = string.Format(LeanLocalization.GetTranslationText("TalentShowCasePanel/ShipTalent"),
            LeanLocalization.GetTranslationText(DataShipManager.Instance().GetDataByID(77).Name));
        unlock.text = string.Format(LeanLocalization.GetTranslationText("DicPanel/Unlock"), unlockCount, totalTalentsCount);
    }

    /// <summary>
    /// A null talent counts as unlocked. Otherwise it is locked when its UnlockLV exceeds
    /// GetSaveShipDataTotalLV; for example, UnlockLV 12 at level 10 stays locked.
    /// </summary>
    public void CreateTalent(DataTalent dataTalent, Transform content)
    {
        TalentSlotAndDes talentSlotAndDes = UtilsClass.CreateResourcesByLowUse(talentSlots, content, FilePath.talentSlotAndDes);

        bool unlock;

        if(dataTalent == null)
        {
            unlock = true;
        }
        else if (dataTalent.UnlockLV > Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV())
        {
            unlock = false;
        }
        else
        {
            unlock = true;
        }

        talentSlotAndDes.Refresh(dataTalent, unlock);
    }
}
