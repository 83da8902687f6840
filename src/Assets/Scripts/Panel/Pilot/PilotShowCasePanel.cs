/*
 * Rebuilds the pilot showcase each time it is shown. It hides the existing pilot heads, takes the
 * in-game pilots sorted by unlock level and puts each one in the general list or one of two ship
 * lists. It also counts the unlocked pilots against the save's total level, then fills in the
 * section headers and the unlock count.
 */
using System.Collections.Generic;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using Utils;

/// <summary>
/// 驾驶员图鉴：通用驾驶员和各舰船专属驾驶员，显示解锁数量
/// </summary>
public class PilotShowCasePanel : BasePanel
{
    public List<PilotHeadHover> pilotHeads = new List<PilotHeadHover>();
    public Transform generalContent;
    public Transform ship_1_Content;
    public Transform ship_2_Content;
    public TextMeshProUGUI generalText;
    public TextMeshProUGUI ship_1Text;
    public TextMeshProUGUI ship_2Text;
    public TextMeshProUGUI unlock;

    public override void Show()
    {
        base.Show();

        // The same pilotHeads list is passed to CreateResourcesByLowUse below, so heads left from
        // an earlier Show are hidden before the list is filled again.
        foreach (PilotHeadHover pilotHead in pilotHeads)
        {
            pilotHead.gameObject.SetActive(false);
        }

        List<DataPilot> pilots = new List<DataPilot>(DataPilotManager.Instance().GetDataListByInGame(true));
        // The sort is ascending by UnlockLv, so the earliest unlocks come first. List.Sort is not
        // stable, so pilots with equal levels can appear in any order.
        pilots.Sort((data, target) => data.UnlockLv.CompareTo(target.UnlockLv));

        int currentLV = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();
        int totalCount = 0;
        int unlockCount = 0;
        foreach (DataPilot dataPilot in pilots)
        {
            Transform content = null;
            // Pilots with no Pros or with several go to the general list. A single Pros of 7 or 77
            // goes to that ship's list. Any other single value, such as {3}, is skipped and not
            // counted; {7, 77} counts as general.
            if (dataPilot.Pros.Length != 1)
            {
                content = generalContent;
            }
            else if (dataPilot.Pros[0] == 7)
            {
                content = ship_1_Content;
            }
            else if (dataPilot.Pros[0] == 77)
            {
                content = ship_2_Content;
            }

            if (content == null)
            {
                continue;
            }

            totalCount++;
            // A pilot counts as unlocked when UnlockLv is at most the save's total level. With a
            // total level of 10, pilots with UnlockLv 0 through 10 are unlocked.
            if (dataPilot.UnlockLv <= currentLV)
            {
                unlockCount++;
            }
            UtilsClass.CreateResourcesByLowUse(pilotHeads, content, FilePath.pilotHead).Init(dataPilot);
        }

        generalText.text = LeanLocalization.GetTranslationText("PilotShowCasePanel/GeneralPilot");
        // Ships 7 and 77 match the Pros values used to sort the pilots above, and each ship's Name
        // is translated as a localization key.
        ship_1Text.text = string.Format(LeanLocalization.GetTranslationText("PilotShowCasePanel/ShipPilot"),
            LeanLocalization.GetTranslationText(DataShipManager.Instance().GetDataByID(7).Name));
        ship_2Text.text = string.Format(LeanLocalization.GetTranslationText("PilotShowCasePanel/ShipPilot"),
            LeanLocalization.GetTranslationText(DataShipManager.Instance().GetDataByID(77).Name));
        // Fills the unlocked count first and then the total, and both count only the pilots that
        // were placed.
        unlock.text = string.Format(LeanLocalization.GetTranslationText("DicPanel/Unlock"), unlockCount, totalCount);
    }
}
