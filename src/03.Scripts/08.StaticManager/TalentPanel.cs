/*
 * Lets the player pick one of the rolled pilots for a ship, each carrying randomly drawn talents.
 * Init rerolls the ship's stored pilots when there are none, or when the total level has reached a
 * limit that opens another talent slot. RefreshPilotPanel then binds each pilot to a PilotPanel
 * and a matching ContentAniFollower. A click calls OnSelectPilot, which toggles
 * saveDataShip.currentPilot and hides or restores the other panels before invoking onSelect.
 * RandomPilot appends rolled pilots to the ship data and saves.
 */
using DG.Tweening;
using Lean.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

public class TalentPanel : BasePanel
{
    /// <summary>
    /// Index-matched with pilotPanels: follower i is pointed at panel i, so this list needs at
    /// least as many entries as pilotPanels.
    /// </summary>
    public List<ContentAniFollower> contentAniFollowers = new List<ContentAniFollower>(); 
    public List<PilotPanel> pilotPanels = new List<PilotPanel>(); 
    private SaveDataShip saveDataShip;
    public Transform followersBase;
    private Action onSelect;

    public override void Hide()
    {
        // Also hides the shared item tips panel, so a tooltip opened from this panel is not left
        // showing after it closes.
        base.Hide();

        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    public void EnableButtons()
    {
        foreach(PilotPanel pilotPanel in pilotPanels)
        {
            pilotPanel.selectButton.interactable = true;
        }
    }

    public void DisableButtons()
    {
        foreach (PilotPanel pilotPanel in pilotPanels)
        {
            pilotPanel.selectButton.interactable = false;
        }
    }

    public void Init(SaveDataShip saveDataShip, Action onSelect)
    {
        gameObject.SetActive(true);

        this.saveDataShip = saveDataShip;
        this.onSelect = onSelect;

        EnableButtons();

        //解鎖多技能模擬
        if (saveDataShip.pilots.Count == 0)
        {
            RandomPilot(saveDataShip);
        }
        else
        {
            // Only the first stored pilot's talent count is checked. With 0 talents, a reroll
            // happens once totalLV reaches randomTalentLimit[0]; with 1 talent, once it reaches
            // randomTalentLimit[1]; any other count keeps the pilots. The list is cleared first
            // because RandomPilot appends.
            int currentTotalLV = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV;

            if (saveDataShip.pilots[0].randomTalentIDs.Count == 0)
            {
                if (currentTotalLV >= Define.randomTalentLimit[0])
                {
                    saveDataShip.pilots.Clear();
                    RandomPilot(saveDataShip);
                }
            }
            else if (saveDataShip.pilots[0].randomTalentIDs.Count == 1)
            {
                if (currentTotalLV >= Define.randomTalentLimit[1])
                {
                    saveDataShip.pilots.Clear();
                    RandomPilot(saveDataShip);
                }
            }
        }

        // If binding the stored pilots throws, they are replaced by a fresh roll and shown, and
        // the original exception is still rethrown to the caller.
        try
        {
            RefreshPilotPanel(saveDataShip.pilots);
        }
        catch (Exception)
        {
            saveDataShip.pilots.Clear();
            RandomPilot(saveDataShip);

            RefreshPilotPanel(saveDataShip.pilots);

            throw;
        }
    }

    /// <summary>
    /// Panel i shows pilots[i]; panels past the pilot count are hidden with their followers.
    /// Example: two pilots and three panels leave the third panel and its follower inactive.
    /// </summary>
    public void RefreshPilotPanel(List<Pilot> pilots)
    {
        // The follower group stays inactive while each follower is re-pointed, and is switched
        // back on after the loop.
        followersBase.gameObject.SetActive(false);

        for (int i = 0; i < pilotPanels.Count; i++)
        {
            if (pilots.Count > i)
            {
                pilotPanels[i].Init(pilots[i].ID, pilots[i].randomTalentIDs, OnSelectPilot);
                contentAniFollowers[i].Init(pilotPanels[i].transform);
            }
            else
            {
                pilotPanels[i].gameObject.SetActive(false);
                contentAniFollowers[i].gameObject.SetActive(false);
            }
        }

        followersBase.gameObject.SetActive(true);
    }

    /// <summary>
    /// Toggle keyed on currentPilot. If a pilot is already chosen, any click clears the choice and
    /// restores every panel. Otherwise the clicked panel is marked selected, the rest are hidden,
    /// and the matching pilot is stored. onSelect runs in both cases.
    /// </summary>
    private void OnSelectPilot(int pilotID)
    {
        //取消選取 pilot
        if (saveDataShip.currentPilot != null)
        {
            saveDataShip.currentPilot = null;

            foreach (PilotPanel pilotPanel in pilotPanels)
            {
                if (!pilotPanel.gameObject.activeInHierarchy)
                {
                    pilotPanel.gameObject.SetActive(true);
                }

                pilotPanel.buttonText.text = LeanLocalization.GetTranslationText("TalentPanel/Button");
            }
        }
        else
        {
            foreach (PilotPanel pilotPanel in pilotPanels)
            {
                //顯示被選取的 pilot panel
                if (pilotPanel.pilotID == pilotID)
                {
                    pilotPanel.buttonText.text = LeanLocalization.GetTranslationText("TalentPanel/ButtonSelected");
                }
                //隱藏沒被選取的 panel
                else
                {
                    pilotPanel.hideController.Hide();
                    // The hidden panel's follower is found through its ContentAniFollowerTarget
                    // and switched off too.
                    pilotPanel.GetComponent<ContentAniFollowerTarget>().follow.gameObject.SetActive(false);
                    pilotPanel.buttonText.text = LeanLocalization.GetTranslationText("TalentPanel/Button");
                }
            }

            foreach (Pilot pilot in saveDataShip.pilots)
            {
                if (pilot.ID == pilotID)
                {
                    saveDataShip.currentPilot = pilot;
                }
            }
        }

        onSelect?.Invoke();
    }

    /// <summary>
    /// Rolls pilots and their talents, appends them to saveDataShip.pilots without clearing it,
    /// then saves permanent data. A selectData pilot, if given, is taken first (found by ID
    /// whatever its unlock flag) and kept out of the random pool. The rest come from unlocked,
    /// in-game pilots whose Pros list this ship.
    /// </summary>
    public void RandomPilot(SaveDataShip saveDataShip, DataPilot selectData = null)
    {
        saveDataShip.currentPilot = null;

        List<SaveDataPilot> canUnlocks = new List<SaveDataPilot>();
        List<SaveDataPilot> randomSaveDataPilot = new List<SaveDataPilot>();

        if (selectData != null)
        {
            foreach (SaveDataPilot savaDataPilot in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataPilots)
            {
                if (savaDataPilot.ID == selectData.ID)
                {
                    randomSaveDataPilot.Add(savaDataPilot);
                }
            }

            Define.systemValue.clickedSelectPilot = true;
        }

        foreach (SaveDataPilot savaDataPilot in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataPilots)
        {
            if (savaDataPilot.unlock == false)
            {
                continue;
            }

            DataPilot dataPilot = DataPilotManager.Instance().GetDataByID(savaDataPilot.ID);

            if (dataPilot == selectData)
            {
                continue;
            }

            if (dataPilot.InGame == false)
            {
                continue;
            }

            if (dataPilot.Pros.Contains(saveDataShip.shipID) == false)
            {
                continue;
            }

            canUnlocks.Add(savaDataPilot);
        }

        // With no eligible pilot, a new SaveDataPilot(10000, false) becomes the only candidate, so
        // the draw still has input.
        if (canUnlocks.Count == 0)
        {
            canUnlocks.Add(new SaveDataPilot(10000, false));
        }

        // Draws the rest of three: with one forced pilot, two are drawn.
        var randomValue = UtilsClass.RandomValues(canUnlocks, 3 - randomSaveDataPilot.Count);

        foreach (SaveDataPilot randomed in randomValue)
        {
            randomSaveDataPilot.Add(randomed);
        }

        foreach (SaveDataPilot randomSave in randomSaveDataPilot)
        {
            DataPilot dataPilot = DataPilotManager.Instance().GetDataByID(randomSave.ID);

            List<DataTalent> dataTalents;

            // Pilot ID 10012 draws from talent type 2; every other pilot draws from type 1.
            if(randomSave.ID == 10012)
            {
                dataTalents = DataTalentManager.Instance().GetDataListByType(2);
            }
            else
            {
                dataTalents = DataTalentManager.Instance().GetDataListByType(1);
            }

            DataTalent weiSampleTalentData = DataTalentManager.Instance().GetDataByID(dataPilot.Talent);
            Dictionary<DataTalent, int> talents = new Dictionary<DataTalent, int>();

            // A talent enters the pool only if it is in game, supports this ship, has an UnlockLV
            // no higher than the total level, and neither it nor the pilot's own talent bans the
            // other. Its weight is 100 plus WeightOffset, so an offset of -30 gives 70.
            foreach (DataTalent dataTalent in dataTalents)
            {
                if(dataTalent.InGame == false)
                {
                    continue;
                }

                if (dataTalent.TalentBanList.Contains(dataPilot.Talent))
                {
                    continue;
                }

                if(weiSampleTalentData.TalentBanList.Contains(dataTalent.ID))
                {
                    continue;
                }

                if (dataTalent.Pros.Contains(saveDataShip.shipID) == false)
                {
                    continue;
                }

                if (dataTalent.UnlockLV > Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV)
                {
                    continue;
                }

                talents.Add(dataTalent, 100 + dataTalent.WeightOffset);
            }

            // Slots start at RandomSlotNum and lose one for each talent limit the total level has
            // not reached, floored at zero. Example: RandomSlotNum 2 with only
            // randomTalentLimit[0] reached gives 1 slot.
            int slotNum = dataPilot.RandomSlotNum;
            int totlaLV = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV;

            if(totlaLV < Define.randomTalentLimit[0])
            {
                slotNum--;
            }

            if(totlaLV < Define.randomTalentLimit[1])
            {
                slotNum--;
            }

            if(slotNum < 0)
            {
                slotNum = 0;
            }

            List<DataTalent> randomedTalents = new List<DataTalent>();
            bool success;
            // Each pass draws slotNum weighted talents. If any drawn pair bans each other, the
            // later one is removed from both the pool and the result, and the draw repeats. The
            // loop ends when no conflicting pair remains, or at once when slotNum is 0.
            do
            {
                success = true;

                if (slotNum > 0)
                {
                    UtilsClass.CaculateWeight(talents, randomedTalents, slotNum);

                    for (int fir = 0; fir < randomedTalents.Count; fir++)
                    {
                        for (int sec = fir + 1; sec < randomedTalents.Count; sec++)
                        {
                            if (randomedTalents[fir].TalentBanList.Contains(randomedTalents[sec].ID)
                                || randomedTalents[sec].TalentBanList.Contains(randomedTalents[fir].ID))
                            {
                                talents.Remove(randomedTalents[sec]);
                                randomedTalents.Remove(randomedTalents[sec]);
                                success = false;

                                break;
                            }
                        }

                        if (success == false)
                        {
                            break;
                        }
                    }
                }
            } while (success == false);

            List<int> talentIDs = new List<int>();

            foreach (DataTalent talent in randomedTalents)
            {
                talentIDs.Add(talent.ID);
            }

            //遊戲內模組禁止顯示手動升級
            if (talentIDs.Contains(10045))
            {
                // The first entry other than 10045 is swapped for the pilot's own Talent ID, so
                // [10045, X] becomes [10045, pilot Talent].
                for (int i = 0; i < talentIDs.Count; i++)
                {
                    if (talentIDs[i] != 10045)
                    {
                        talentIDs[i] = dataPilot.Talent;
                        break;
                    }
                }
            }

            // The tick count is truncated to int, keeping its low 32 bits, so the greeting value
            // can be negative.
            int pilotGreeting = (int)DateTime.Now.Ticks;

            Pilot pilot = new Pilot(dataPilot.ID, talentIDs, pilotGreeting);
            saveDataShip.pilots.Add(pilot);
        }

        Singleton<SaveManager>.Instance().SavePermanentData();
    }

    /// <summary>
    /// Fills slot i with talents[i] as unlocked, using that talent's UnlockLV, and hides slots past
    /// the talent count. Example: two talents and four slots show only slots 0 and 1.
    /// </summary>
    public static void RefreshTalentSlotResults(List<Talent> talents, List<TalentSlotResult> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (i < talents.Count)
            {
                DataTalent dataTalent = DataTalentManager.Instance().GetDataByID(talents[i].id);

                list[i].RefreshInfo(dataTalent, dataTalent.UnlockLV, true);
                list[i].gameObject.SetActive(true);
            }
            else
            {
                list[i].gameObject.SetActive(false);
            }
        }
    }

    protected override void OnClick(string btnName)
    {
        if(btnName == "CloseButton")
        {
            Hide();
        }
    }
}
