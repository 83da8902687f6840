/*
 * Presents what a finished run unlocked as a series of pages: every unlocked ship on one page,
 * then pilots five at a time, then talents five at a time. Init draws the first page through
 * ShowCase, which consumes the lists it was given in place and reports whether anything is left.
 * The Unlock button draws the next page while items remain, and the Confirm button appears once
 * they are gone. Confirm hides the panel, and Hide runs the optional callback.
 */
using System;
using System.Collections.Generic;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;


public class ProcessOverUnlockPanel : BasePanel
{
    private GridLayoutGroup contentBase;
    private HorizontalLayoutGroup talentContentBase;
    private Button confrim;
    private Button next;
    private Action callback;
    /// <summary>
    /// Ships, pilots and talents are the caller's own lists; ShowCase clears or trims them as pages
    /// are shown, so they are empty after the last page.
    /// </summary>
    private List<int> unlockShipIDs;
    private TextMeshProUGUI unlockText;
    private List<DataPilot> dataPilots;
    private List<DataTalent> dataTalents;

    protected override void Awake()
    {
        base.Awake();
        contentBase = this.GetController<GridLayoutGroup>("Content");
        next = this.GetController<Button>("Unlock");
        confrim = this.GetController<Button>("Confirm");
        unlockText = this.GetController<TextMeshProUGUI>("UnlockText");
        talentContentBase = this.GetController<HorizontalLayoutGroup>("TalentContent");
    }

    public void Init(List<int> unlockShipIDs, List<DataPilot> unlockPilots, List<DataTalent> dataTalents, Action callback = null)
    {
        this.unlockShipIDs = unlockShipIDs;
        dataPilots = unlockPilots;
        this.dataTalents = dataTalents;
        this.callback = callback;
        next.gameObject.SetActive(false);
        confrim.gameObject.SetActive(false);
        // ShowCase returns true when this first page already held everything, so Confirm is shown
        // instead of Unlock.
        if (!ShowCase())
        {
            next.gameObject.SetActive(true);
            confrim.gameObject.SetActive(false);
        }
        else
        {
            next.gameObject.SetActive(false);
            confrim.gameObject.SetActive(true);
        }
    }

    public override void Hide()
    {
        base.Hide();
        callback?.Invoke();
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "Confirm")
        {
            Hide();
            return;
        }

        if (btnName == "Unlock")
        {
            if (!ShowCase())
            {
                next.gameObject.SetActive(true);
                confrim.gameObject.SetActive(false);
                // The reselect is started on MonoManager and waits a frame, so it runs after the
                // button swap above.
                MonoManager.Instance().StartCoroutine(UIControllerManager.Instance().ReSelectNextFrame());
            }
            else
            {
                next.gameObject.SetActive(false);
                confrim.gameObject.SetActive(true);
                MonoManager.Instance().StartCoroutine(UIControllerManager.Instance().ReSelectNextFrame());
            }
        }
    }

    /// <summary>
    /// Draws one page and returns true if no ships, pilots or talents remain afterwards. Example: 7
    /// pilots and 3 talents give three pages: pilots 1-5 (false), pilots 6-7 (false, because
    /// talents remain), then the 3 talents (true).
    /// </summary>
    private bool ShowCase()
    {
        // Both containers are emptied first, so each page replaces the previous one rather than
        // adding to it.
        UtilsClass.DeleteChildren(contentBase.transform);
        UtilsClass.DeleteChildren(talentContentBase.transform);
        // Ships take priority and are all shown on a single page, however many there are.
        if (unlockShipIDs != null && unlockShipIDs.Count > 0)
        {
            unlockText.gameObject.SetActive(false);
            foreach (var shipID in unlockShipIDs)
            {
                var template = ResourcesManager.Instance().Load<GameObject>(FilePath.shipUnlock)
                    .GetComponent<ShipUnlock>();
                template.transform.SetParent(contentBase.transform, false);
                template.transform.localScale = Vector3.one;

                template.Init(DataShipManager.Instance().GetDataByID(shipID));
                // Each shown ship is marked unlocked in the current save data as it is displayed.
                SaveManager.Instance().saveDataPack.GetCurrentData().GetSaveDataShip(shipID).unlock = true;
            }

            unlockShipIDs.Clear();
            return ShowCaseCheck();
        }


        if (dataPilots.Count > 0)
        {
            unlockText.gameObject.SetActive(false);
            if (dataPilots.Count <= 5)
            {
                for (var i = 0; i < dataPilots.Count; i++)
                {
                    CreateHead(dataPilots[i]);
                }

                dataPilots.Clear();
                return ShowCaseCheck();
            }

            for (var i = 0; i < 5; i++)
            {
                CreateHead(dataPilots[i]);
            }

            // Drops the five just shown, so the next page starts at the sixth pilot.
            dataPilots.RemoveRange(0, 5);
            return ShowCaseCheck();
        }

        // Talents are reached only when no ships or pilots remain; this branch leaves unlockText
        // as it was.
        if (dataTalents.Count > 0)
        {
            if (dataTalents.Count <= 5)
            {
                for (var i = 0; i < dataTalents.Count; i++)
                {
                    CreateTalent(dataTalents[i]);
                }

                dataTalents.Clear();
                return ShowCaseCheck();
            }

            for (var i = 0; i < 5; i++)
            {
                CreateTalent(dataTalents[i]);
            }

            dataTalents.RemoveRange(0, 5);
            return ShowCaseCheck();
        }

        return true;
    }

    /// <summary>
    /// True only when the ship list is null or empty and the pilot and talent lists are both empty.
    /// </summary>
    private bool ShowCaseCheck()
    {
        if (dataPilots.Count > 0)
        {
            return false;
        }

        if (unlockShipIDs != null && unlockShipIDs.Count > 0)
        {
            return false;
        }

        if (dataTalents.Count > 0)
        {
            return false;
        }

        return true;
    }


    private void CreateItems(List<UnitData> unitDatas)
    {
        for (var i = 0; i < unitDatas.Count; i++)
        {
            var collectionHoverController = ResourcesManager.Instance().Load<GameObject>(FilePath.unitCell)
                .AddComponent<ShowCaseUnitCell>();
            collectionHoverController.Refresh(unitDatas[i], true);
            collectionHoverController.transform.SetParent(contentBase.transform, false);
            collectionHoverController.transform.localScale = Vector3.one;
        }
    }

    private void CreateHead(DataPilot data)
    {
        var head = ResourcesManager.Instance().Load<GameObject>(FilePath.pilotHead);
        head.transform.SetParent(contentBase.transform, false);
        head.transform.localScale = Vector3.one;
        head.GetComponent<PilotHeadHover>().Init(data, null);
    }

    private void CreateTalent(DataTalent data)
    {
        var slot = ResourcesManager.Instance().Load<GameObject>(FilePath.talentSlotAndDes)
            .GetComponent<TalentSlotAndDes>();
        // Talents go into their own horizontal row, not the grid used for ships and pilots.
        slot.transform.SetParent(talentContentBase.transform, false);
        slot.transform.localScale = Vector3.one;
        slot.Refresh(data, true);
    }
}
