/*
 * Keeps the current save's tutorial list complete and hooks each unfinished tutorial to the game
 * event that starts it. InitTutrialForData appends an entry for every known tutorial panel name
 * missing from a list. SignIn runs it on the current save and then registers each unfinished entry
 * with its own type and trigger event; SignOut unregisters unfinished entries and hides their
 * panels. InitSignNormalTutorial maps keyword data to the keyword-related tutorials so
 * OnKeyWordInit can mark one finished when its keyword event arrives. Lookups by panel name read
 * the current save and use the first entry with that name.
 */
using System;
using System.Collections.Generic;
using Tool;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Tween = DG.Tweening.Tween;

public class TutorialManager : Singleton<TutorialManager>
{
    /// <summary>
    /// Set true by SignIn and false by SignOut; both leave it unchanged when there is no current
    /// save data.
    /// </summary>
    public bool isOn;


    /// <summary>
    /// Existing entries, including their finished state, are left as they are. Only names not yet
    /// present are appended, in the order of the checks below, so a list already holding every name
    /// comes back unchanged.
    /// </summary>
    public void InitTutrialForData(ref List<Tutorial> tutorials)
    {
        List<string> panelNames = new List<string>();
        foreach (Tutorial item in tutorials)
        {
            panelNames.Add(item.panelName);
        }

        if (!panelNames.Contains(FilePath.tutorial_Wanted))
        {
            // Each missing name gets a fresh Tutorial built from its panel name alone.
            tutorials.Add(new Tutorial(FilePath.tutorial_Wanted));
        }

        if (!panelNames.Contains(FilePath.tutorial_Wanted_2_UnitSet))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Wanted_2_UnitSet));
        }

        if (!panelNames.Contains(FilePath.tutorial_Wanted_3_TreasureSet))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Wanted_3_TreasureSet));
        }

        if (!panelNames.Contains(FilePath.tutorial_Battle_01))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Battle_01));
        }

        if (!panelNames.Contains(FilePath.tutorial_Battle_02))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Battle_02));
        }

        if (!panelNames.Contains(FilePath.tutorial_Battle_02_1))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Battle_02_1));
        }

        if (!panelNames.Contains(FilePath.tutorial_Battle_03))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Battle_03));
        }

        if (!panelNames.Contains(FilePath.tutorial_EnemyNotice))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_EnemyNotice));
        }

        if (!panelNames.Contains(FilePath.tutorial_Unit))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Unit));
        }

        if (!panelNames.Contains(FilePath.tutorial_Treasure))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Treasure));
        }

        if (!panelNames.Contains(FilePath.tutorial_Dir))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Dir));
        }

        if (!panelNames.Contains(FilePath.tutorial_UseUnit))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_UseUnit));
        }

        if (!panelNames.Contains(FilePath.tutorial_Vacation))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Vacation));
        }

        if (!panelNames.Contains(FilePath.tutorial_Bountyevent))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Bountyevent));
        }

        if (!panelNames.Contains(FilePath.tutorial_CorePanel))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_CorePanel));
        }

        if (!panelNames.Contains(FilePath.tutorial_Re))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Re));
        }

        if (!panelNames.Contains(FilePath.tutorial_EnemyBreak))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_EnemyBreak));
        }

        if (!panelNames.Contains(FilePath.tutorial_UpgradePreview))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_UpgradePreview));
        }

        if (!panelNames.Contains(FilePath.tutorial_Exchange))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Exchange));
        }

        if (!panelNames.Contains(FilePath.tutorial_SmallPushOverNine))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_SmallPushOverNine));
        }

        if (!panelNames.Contains(FilePath.tutorial_RandomPilot))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_RandomPilot));
        }

        if (!panelNames.Contains(FilePath.tutorial_RandomPilot2nd))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_RandomPilot2nd));
        }


        if (!panelNames.Contains(FilePath.tutorial_PowerAdded))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_PowerAdded));
        }

        if (!panelNames.Contains(FilePath.tutorial_Overclock))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Overclock));
        }

        if (!panelNames.Contains(FilePath.tutorial_Triangle))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Triangle));
        }

        if (!panelNames.Contains(FilePath.tutorial_Use))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Use));
        }

        if (!panelNames.Contains(FilePath.tutorial_LoadFull))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_LoadFull));
        }

        if (!panelNames.Contains(FilePath.tutorial_Charge))
        {
            tutorials.Add(new Tutorial(FilePath.tutorial_Charge));
        }
    }

    /// <summary>
    /// Maps a keyword's data object to the panel name of the tutorial it completes.
    /// InitSignNormalTutorial fills it, and OnKeyWordInit empties it entry by entry. Keys are
    /// matched with DataKeyWord's equality, which is reference equality unless that type overrides
    /// Equals.
    /// </summary>
    private Dictionary<DataKeyWord, string> keyWordTutorialSign = new Dictionary<DataKeyWord, string>();

    public void InitSignNormalTutorial(ref List<Tutorial> tutorials)
    {
        // The list is completed first so every keyword tutorial has an entry to check.
        InitTutrialForData(ref tutorials);
        // Cleared so repeated calls start empty, since Dictionary.Add throws ArgumentException on
        // a key that is already present.
        keyWordTutorialSign.Clear();

        // Becomes true at the first mapped keyword tutorial and stays true for the rest of the
        // loop.
        bool signKeyWord = false;
        foreach (Tutorial tutorial in tutorials)
        {
            // Only unfinished tutorials get a mapping, so finished ones are never marked again
            // through OnKeyWordInit.
            if (!tutorial.IsOver())
            {
                if (tutorial.panelName == FilePath.tutorial_PowerAdded)
                {
                    // Each branch pairs a tutorial's panel name with the keyword data that
                    // DataKeyWordManager returns for the ID given here.
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(1), FilePath.tutorial_PowerAdded);
                    signKeyWord = true;
                }
                else if (tutorial.panelName == FilePath.tutorial_Overclock)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(13),
                        FilePath.tutorial_Overclock);
                    signKeyWord = true;
                }
                else if (tutorial.panelName == FilePath.tutorial_Triangle)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(15),
                        FilePath.tutorial_Triangle);
                    signKeyWord = true;
                }
                else if (tutorial.panelName == FilePath.tutorial_Use)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(7), FilePath.tutorial_Use);
                    signKeyWord = true;
                }
                else if (tutorial.panelName == FilePath.tutorial_LoadFull)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(5), FilePath.tutorial_LoadFull);
                    signKeyWord = true;
                }
                else if (tutorial.panelName == FilePath.tutorial_Charge)
                {
                    keyWordTutorialSign.Add(DataKeyWordManager.Instance().GetDataByID(6), FilePath.tutorial_Charge);
                    signKeyWord = true;
                }
            }

            if (signKeyWord)
            {
                EventCenter.Instance().AddEventListener<DataKeyWord>(EventName.keyWordInit, OnKeyWordInit);
            }
        }
    }

    /// <summary>
    /// Marks the tutorial mapped to this keyword finished the first time that keyword's init event
    /// arrives. It then removes the mapping so later events for the same keyword do nothing. Null
    /// or unmapped keywords are ignored.
    /// </summary>
    private void OnKeyWordInit(DataKeyWord dataKeyWord)
    {
        if (dataKeyWord == null)
        {
            return;
        }

        if (keyWordTutorialSign.ContainsKey(dataKeyWord))
        {
            // The tutorial is looked up in the current save, not in the list passed to
            // InitSignNormalTutorial. If it is missing there, the mapping is still removed.
            Tutorial tutorial = GetTutorial(keyWordTutorialSign[dataKeyWord]);
            if (tutorial != null)
            {
                tutorial.SetOver();
            }

            keyWordTutorialSign.Remove(dataKeyWord);
        }
    }

    /// <summary>
    /// Reports the finished state of the first entry with this name in the current save. With no
    /// save or no such entry it returns false, the same answer as for an unfinished tutorial.
    /// </summary>
    public bool IsTutorialOver(string panelName)
    {
        SaveData saveData = SaveManager.Instance().saveDataPack.GetCurrentData();
        if (saveData == null)
        {
            return false;
        }

        foreach (Tutorial item in saveData.tutorials)
        {
            if (item.panelName == panelName)
            {
                return item.IsOver();
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first entry with this name in the current save's list, or null when there is no
    /// save or no match.
    /// </summary>
    public Tutorial GetTutorial(string panelName)
    {
        SaveData saveData = SaveManager.Instance().saveDataPack.GetCurrentData();
        if (saveData == null)
        {
            return null;
        }

        foreach (Tutorial item in saveData.tutorials)
        {
            if (item.panelName == panelName)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// 激活
    /// </summary>
    public void SignIn()
    {
        // With no current save data nothing happens, and isOn is not changed either.
        SaveData saveData = SaveManager.Instance().saveDataPack.GetCurrentData();
        if (saveData == null)
        {
            return;
        }

        isOn = true;
        DebugLog.Log("Tutorial_SignIn");
        // Completes the save's list first, so a save lacking some entries gets them before the
        // sign-in loop runs over the list.
        InitTutrialForData(ref saveData.tutorials);
        SaveDataShip currentSaveShipData = SaveManager.Instance().GetCurrentSaveShipData();

        foreach (Tutorial item in saveData.tutorials)
        {
            // Finished tutorials are skipped. Each unfinished one is signed in with its own
            // tutorial type and the event name that triggers it, for example tutorial_Battle_01
            // with Tutorial_Battle_01 on battleInit.
            if (!item.IsOver())
            {
                // Names without a branch here are not signed in by this method. These are the
                // keyword tutorials from tutorial_PowerAdded through tutorial_Charge,
                // tutorial_SmallPushOverNine and the two RandomPilot entries.
                if (item.panelName == FilePath.tutorial_Wanted)
                {
                    item.SignIn<Tutorial_Wanted>(item.panelName, EventName.startProcessAfter);
                }
                else if (item.panelName == FilePath.tutorial_Wanted_2_UnitSet)
                {
                    item.SignIn<Tutorial_Wanted_2_UnitSet>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_Wanted_3_TreasureSet)
                {
                    item.SignIn<Tutorial_Wanted_3_TreasureSet>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_Battle_01)
                {
                    item.SignIn<Tutorial_Battle_01>(item.panelName, EventName.battleInit);
                }
                else if (item.panelName == FilePath.tutorial_Battle_02)
                {
                    item.SignIn<Tutorial_Battle_02>(item.panelName, EventName.battleStartEndAfterOver);
                }
                else if (item.panelName == FilePath.tutorial_Battle_02_1)
                {
                    item.SignIn<Tutorial_Battle_02_1>(item.panelName, EventName.battleStartEndAfterOver);
                }
                else if (item.panelName == FilePath.tutorial_Battle_03)
                {
                    item.SignIn<Tutorial_Battle_03>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_EnemyNotice)
                {
                    item.SignIn<Tutorial_EnemyNotice>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_Unit)
                {
                    item.SignIn<Tutorial_Unit>(item.panelName, EventName.startBounty);
                }
                else if (item.panelName == FilePath.tutorial_Treasure)
                {
                    item.SignIn<Tutorial_Treasure>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_Dir)
                {
                    item.SignIn<Tutorial_Dir>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_UseUnit)
                {
                    item.SignIn<Tutorial_UseUnit>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_Vacation)
                {
                    item.SignIn<Tutorial_Vacation>(item.panelName, EventName.startVacation);
                }
                else if (item.panelName == FilePath.tutorial_Bountyevent)
                {
                    item.SignIn<Tutorial_Bountyevent>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_CorePanel)
                {
                    item.SignIn<Tutorial_CorePanel>(item.panelName, EventName.startProcess);
                }
                else if (item.panelName == FilePath.tutorial_Re)
                {
                    item.SignIn<Tutorial_Re>(item.panelName, EventName.battleStart);
                }
                else if (item.panelName == FilePath.tutorial_EnemyBreak)
                {
                    item.SignIn<Tutorial_EnemyBreak>(item.panelName, EventName.battleStart);
                }
                else if (item.panelName == FilePath.tutorial_UpgradePreview)
                {
                    item.SignIn<Tutorial_UpgradePreview>(item.panelName, EventName.startProcess);
                }
                else if (currentSaveShipData.shipID == 77 && item.panelName == FilePath.tutorial_Exchange)
                {
                    item.SignIn<Tutorial_Exchange>(item.panelName, EventName.battleStart);
                }
            }
        }
    }

    /// <summary>
    /// Unlike SignIn, this also returns early when the save's tutorial list is null.
    /// </summary>
    public void SignOut()
    {
        SaveData saveData = SaveManager.Instance().saveDataPack.GetCurrentData();
        if (saveData == null || saveData.tutorials == null)
        {
            return;
        }

        isOn = false;
        DebugLog.Log("Tutorial_SignOut");
        foreach (Tutorial item in saveData.tutorials)
        {
            // Only unfinished tutorials are signed out and have their panel hidden, matching
            // SignIn, which skips finished ones.
            if (!item.IsOver())
            {
                item.SignOut();
                if (item.panel != null)
                {
                    item.panel.Hide();
                }
            }
        }
    }
}
