/*
 * Provides an in-game developer console that is drawn only when Define.gameMaster is set and turns
 * a typed line into a call to one of its Command_ methods. OnGUI passes each GUI event through
 * OpenCommand, CheckEscape and HandleKeyCode. Enter opens the text field and Escape hides it. A
 * second Enter runs the line through OnGM and, through the delay flag, blocks reopening for half a
 * second. OnGM splits the line on spaces, finds the matching command by reflection and passes the
 * remaining words as string arguments. The commands reach into game singletons to change battle,
 * ship, item, save, UI and random-number state.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using Febucci.UI;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine.VFX;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Tool;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Steamworks;

public class GameMasterManager : SingletonAutoMono<GameMasterManager>
{
    /// <summary>
    /// Static so other code can read it; it stays true from the opening Enter until the submitting
    /// Enter or Escape.
    /// </summary>
    public static bool GUIOpen;

    /// <summary>
    /// Text of the command line, reset to null when the console opens and after each submission.
    /// </summary>
    string gmcommand = "";
    /// <summary>
    /// Set after a command runs and cleared by Delay half a second later; while it is set,
    /// OpenCommand ignores Enter, so the submitting key press cannot reopen the console.
    /// </summary>
    bool delay;
	/// <summary>
	/// Text field style, built lazily inside OnGUI because GUI.skin can only be read during GUI
	/// calls.
	/// </summary>
	GUIStyle bb;
    /// <summary>
    /// Seeds that Command_t1 and Command_t2 use to put UnityEngine.Random into a repeatable state.
    /// </summary>
    static int stateSeed_1 = 0;
    static int stateSeed_2 = 77;



    void OnGUI()
    {
        if (!Define.gameMaster) return;

        // Runs before the GUIOpen check because opening has to work while the field is hidden.
        OpenCommand(Event.current.keyCode);

        if (!GUIOpen) return;

        
        CheckEscape(Event.current.keyCode);

        // On the event where OpenCommand has just opened the console, gmcommand is null, so that
        // same Enter is not also taken as a submission.
        if (gmcommand != null)
            HandleKeyCode(Event.current.keyCode);

        if (bb == null)
        {
            bb = new GUIStyle(GUI.skin.GetStyle("TextField"));
            bb.normal.textColor = Color.white;
            bb.fontSize = 40;
        }

        // Naming the control and focusing it on every event keeps keyboard input in the field
        // while the console is open.
        GUI.SetNextControlName("GM");
        gmcommand = GUI.TextField(new Rect(20,20,400,50), gmcommand, bb);
        GUI.FocusControl("GM");
    }

    void OpenCommand(KeyCode key)
    {
        if (delay)
            return;

        // Accepts KeyCode.Return or key code 271; HandleKeyCode checks the same pair.
        if (key == KeyCode.Return || (int)key == 271)
        {
            if (!GUIOpen)
            {
                GUIOpen = true;
                gmcommand = null;
                // Clears the game UI's current selection when the console starts taking input.
                Singleton<UIControllerManager>.Instance().DeselectCurrent();
            }
        }
    }

    void CheckEscape(KeyCode key) {
        if (key == KeyCode.Escape)
        {
            GUIOpen = false;
            // Drops keyboard focus. Text typed so far is discarded the next time the console
            // opens, because OpenCommand resets gmcommand.
            GUI.FocusControl(null);
        }
    }

    void HandleKeyCode(KeyCode key)
    {
        if (key == KeyCode.Return || (int)key == 271)
        {
            if (GUIOpen)
            {
                GUIOpen = false;
                delay = true;
                // GUIOpen and delay are set before the command runs, so the console stays closed
                // and locked whatever the command does.
                OnGM(gmcommand);
                GUI.FocusControl(null);
                gmcommand = null;
                // Invoke calls Delay by name after 0.5 seconds, which ends the reopen lock.
                Invoke("Delay", 0.5f);
            }
        }
    }

        
    void Delay() => delay = false;

    void OnGM(string text)
    {
        if (!Define.gameMaster) 
            return;

        // Example: "power 3 2" gives commandName "power" and paras ["3","2"], which invokes
        // Command_power("3","2"). Repeated spaces produce empty words, which the commands'
        // TryParse calls replace with their defaults.
        string[] strings = text.Split(' ');
        string commandName = strings[0];
        List<string> paras = strings.ToList();
        paras.RemoveAt(0);


        // Only non-public instance methods are searched, and IgnoreCase lets "Heal 5" reach
        // Command_heal.
        MethodInfo methodInfo = typeof(GameMasterManager).GetMethod("Command_" + commandName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase); 
        if (methodInfo != null)
        {
            try
            {
                // The words are passed exactly as split. If their count differs from the method's
                // parameter count, Invoke throws and the catch below logs the error instead of
                // running the command; exceptions thrown inside a command are caught the same way.
                methodInfo.Invoke(this, paras.ToArray());
                
            }
            catch (Exception e)
            {
                DebugLog.LogError(e.ToString());
                DebugLog.LogError("Command error:" + commandName);
    
            }
        }
        else
        {
            DebugLog.Log("Command is invalid:" + commandName);
            //Command invalid 
        }



        return;
    }
    /// <summary>
    /// Freezes scaled time. Command_resume restores Define.timeScale, which Command_timescale also
    /// updates.
    /// </summary>
    void Command_pause() => Time.timeScale = 0;
    void Command_resume() => Time.timeScale = Define.timeScale;


    void Command_playermove(string str)
    {
        int move;
        // Unparsable input falls back to 0 here; each numeric command picks its own default, most
        // often 1.
        if (!int.TryParse(str, out move))
            move = 0;

        Singleton<BattleManager>.Instance().playerShip.GetComponent<PlayerShipController>().OnMove(move);
    }

    void Command_enemymove(string str)
    {
        int move;
        if (!int.TryParse(str, out move))
            move = 0;

        Singleton<BattleManager>.Instance().enemyShip.GetComponent<EnemyShipController>().OnMove(move);
    }

    void Command_powercore(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
            num = 1;

        for (int i = 0; i < num; i++)
        {
            // Creates one power per iteration, so with no number given exactly one is made.
            Singleton<PowerManager>.Instance().CreatePower(true);
        }
    }

    void Command_power(string str1, string str2)
    {
        int num;
        if (!int.TryParse(str1, out num))
            num = 1;

        int color;
        if (!int.TryParse(str2, out color))
            color = 1;



        // The second word is cast straight to PowerColor, so "power 3 2" passes 3 and color value
        // 2 to CreatePower.
        Singleton<PowerManager>.Instance().CreatePower(num, (PowerColor)color, true);
    }
    void Command_powers()
    {
        // Empties existing power first, then calls CreatePower ten times with 9 and
        // PowerColor.Purple.
        Singleton<PowerManager>.Instance().ClearPower();

        for (int i = 0; i < 10; i++)
        {
            Singleton<PowerManager>.Instance().CreatePower(9, PowerColor.Purple, true);
        }
    }

    void Command_clearpower() 
    {
        Singleton<PowerManager>.Instance().ClearPower();
    }

    void Command_heal(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
            num = 1;
        
        // Positive amounts go through AddCurrent against maxHP and currentHP. Zero or negative
        // amounts go to SetHP_Normal, so "heal -10" calls SetHP_Normal(-10).
        if(num > 0)
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddCurrent(ref Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP, ref Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP, num);
        else 
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(num);
    }

    void Command_win()
    {
        // Win and lose both call ShipDownHandler with the ship to treat as downed: the enemy ship
        // for a win, the player ship for a loss.
        Singleton<BattleManager>.Instance().ShipDownHandler(Singleton<BattleManager>.Instance().enemyShip);
    }

    void Command_lose()
    {
        Singleton<BattleManager>.Instance().ShipDownHandler(Singleton<BattleManager>.Instance().playerShip);

    }

    void Command_testcount()
    {
        for (int i = 0; i < 100; i++)
        {
            // Draws unitChoiceNum + 1 units 100 times and logs a marker whenever any two of the
            // first three share an id. The indexing assumes at least three results.
            List<UnitData> res = RandomTypes.RandomByChoicesByRandomType(Define.defineValue.unitChoiceNum + 1);
            if (res[0].id == res[1].id || res[0].id == res[2].id || res[2].id == res[1].id)
            {
                Debug.Log("YYY");
            }
        }
        
    
    }

    void Command_additem(string str1,string str2)
    {

        int type;
        if (!int.TryParse(str1, out type))
            type = 1;

        int id;
        if (!int.TryParse(str2, out id))
            id = 1;
        Singleton<ItemManager>.Instance().AddItem(type, id);

    }

    void Command_addtreasure(string str)
    {
  
        int id;
        if (!int.TryParse(str, out id))
            id = 1;
        Singleton<ItemManager>.Instance().AddTreasure(id);

    }

    void Command_addcoin(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
            num = 0;
        // Negative input spends coins instead: "addcoin -20" calls CostCoin(20), and an unparsable
        // word leads to CostCoin(0).
        if(num > 0)
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(num);
        else
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(-num);


    }
    void Command_addmove(string str)
    {
        int move;
        if (!int.TryParse(str, out move))
            move = 0;

        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMove_Normal(move);
    }

    void Command_event(string str)
    {
        int id;
        if (!int.TryParse(str, out id))
        {
            id = 0;
            // Unparsable input ends the command without triggering any event.
            return;
        }

        EncounterEvent.Event(id);

    }

    void Command_language(string str)
    {
        Object.FindObjectOfType<LeanLocalization>().SetCurrentLanguage(str);
    }

    void Command_exchange(string str)
    {
        int id;
        if (!int.TryParse(str, out id))
        {
            id = 0;
            return;
        }
        // Calls SetExchange_Battle id times, each time passing id itself.
        for (int i = 0; i < id; i++)
        {
            Singleton<BattleManager>.Instance().playerShip.shipData.SetExchange_Battle(id);
        }

    }

    void Command_warp()
    {
        Singleton<BackgroundManager>.Instance().WarpBegin(null);
    }

    void Command_exp(string str)
    {
        int id;
        // Here a bad number does nothing instead of using a default; a valid one is added to
        // extraExp.
        if (!int.TryParse(str, out id))
            return;

        Singleton<WantedManager>.Instance().wantedProcess.processStatistics.extraExp += id;

    }

    void Command_p()
    {
        Singleton<PowerManager>.Instance().CreatePower(true);

    }

    void Command_difficulty(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
            return;

        Singleton<SaveManager>.Instance().GetCurrentSaveShipData().difficulty = num;
    }


    void Command_rare()
    {
        int rare1 = 0;
        int rare2 = 0;
        int rare3 = 0;
        // GetRareByPhase fills the three values through ref, and each value is logged on its own
        // line.
        RandomTypes.GetRareByPhase(ref rare1,ref rare2,ref rare3);
        DebugLog.Log(rare1);
        DebugLog.Log(rare2);
        DebugLog.Log(rare3);
    }


    void Command_tohistory()
    {
        Singleton<UIManager>.Instance().GetPanel<ProcessOverPanel>(FilePath.processOverPanel).ConfirmToHistoryData();
    }

    void Command_refresh()
    {
        Singleton<BattleManager>.Instance().UpdateInfoForce();
    }

    void Command_addlimit()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetLoad(1);
    }

    void Command_enemy(string str1)
    {
        int id;
        if (!int.TryParse(str1, out id))
            id = 1;

        Singleton<WantedManager>.Instance().RerollWanted(id);
    }

    void Command_showui()
    {
        // Alpha 1 or 0 on the canvas group shows or hides the whole UI canvas without deactivating
        // it.
        Singleton<UIManager>.Instance().canvas.GetComponent<CanvasGroup>().alpha = 1;
    }
    void Command_hideui()
    {
        Singleton<UIManager>.Instance().canvas.GetComponent<CanvasGroup>().alpha = 0;

    }

    void Command_showtest()
    {
        // Toggles the child named "Test" under the launcher panel.
        Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel).transform.Find("Test").gameObject.SetActive(true);
    }

    void Command_hidetest()
    {
        Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel).transform.Find("Test").gameObject.SetActive(false);
    }


    void Command_time()
    {
        // Logs local time with zero-padded fields, four digits for the year and two for the rest,
        // using ^ between the time parts.
        DebugLog.Log(($"{DateTime.Now.Year:D4}-{DateTime.Now.Month:D2}-{DateTime.Now.Day:D2} {DateTime.Now.Hour:D2}^{DateTime.Now.Minute:D2}^{DateTime.Now.Second:D2}"));
    }

    void Command_unlock()
    {
        SaveData saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        // Raises the account level to Define.lvLimit first, because every unlock test below
        // compares against totalLV.
        saveData.totalLV = Define.lvLimit;
        foreach (SaveDataShip item in saveData.saveDataShips)
        {
            // Ships whose UnlockLV is at or below the new level are unlocked and set to the ship
            // level and difficulty limits.
            if(saveData.totalLV>= DataShipManager.Instance().GetDataByID(item.shipID).UnlockLV)
            {
                item.unlock = true;
                item.lv = Define.shiplvLimit;
                item.difficulty = Define.difficultyLimit;
            }

        }

        foreach (var item in DataTreasureManager.Instance().GetDataListByInGame(true))
        {
            // The Contains check keeps treasuresAdded free of duplicate ids.
            if (!saveData.treasuresAdded.Contains(item.ID))
            {
                saveData.treasuresAdded.Add(item.ID);
            }
        }

        //--Tutorial

        Singleton<TutorialManager>.Instance().InitTutrialForData(ref saveData.tutorials);


        // Initialization runs before this loop so that tutorial entries it adds are also marked
        // finished.
        foreach (var item in saveData.tutorials)
        {
            item.isOver = true;
        }

        //Pilot
        foreach (var item in saveData.saveDataPilots)
        {
            // Pilots use the same level test as ships but only get their unlock flag set.
            if (saveData.totalLV >= DataPilotManager.Instance().GetDataByID(item.ID).UnlockLv)
            {
                item.unlock = true;
            }
        }

        // Skips the clearing when there is no current ship save; otherwise its pilots and current
        // pilot are cleared.
        if(Singleton<SaveManager>.Instance().GetCurrentSaveShipData() != null)
        {
            Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots.Clear();
            Singleton<SaveManager>.Instance().GetCurrentSaveShipData().currentPilot = null;

        }

        Singleton<SaveManager>.Instance().SavePermanentData();
    }

    void Command_roll()
    {
        // Clears existing pilots, lets RandomPilot work on the same save data, then redraws the
        // pilot panel from its pilots list.
        Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots.Clear();
        Singleton<UIManager>.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel).talentPanel.RandomPilot(Singleton<SaveManager>.Instance().GetCurrentSaveShipData());

        Singleton<UIManager>.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel).talentPanel.RefreshPilotPanel(Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots);
    }

    void Command_setroll(string str)
    {
        int roll;
        if (!int.TryParse(str, out roll))
            roll = 1;

        // Adds to the stored roll count instead of setting it, then updates the panel's roll text.
        Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().roll += roll;

        Singleton<UIManager>.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel).RollText();

    }
    void Command_mono()
    {
        Singleton<UIManager>.Instance().ShowTips("Talent/FreeVacation");
    }

    void Command_setmove(string str)
    {

        int move;
        if (!int.TryParse(str, out move))
            move = 1;

        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMove_Normal(move);

    }
    //多语言内容
	void Command_wenben(){
        string s = "";
        // Joins the text of every non-null current translation, then logs the result and its
        // character count.
        foreach (var item in LeanLocalization.CurrentTranslations)
        {
            string com = (LeanLocalization.GetTranslationText(item.Value.Name));
            if(com != null)
                s += com;

        }
        Debug.Log(s);
        Debug.Log(s.Length);
    }

    void Command_t1()
    {
        // t1 and t2 reseed Random, t3 and t4 capture its state, t5 and t6 restore a captured
        // state, and t7 logs a draw, so sequences can be compared after reseeding or restoring.
        Random.InitState(stateSeed_1);
    }
    void Command_t2()
    {
        Random.InitState(stateSeed_2);
    }

    void Command_t3()
    {
        state_1 = Random.state;
    }

    void Command_t4()
    {
        state_2 = Random.state;
    }

    void Command_t5()
    {
        Random.state = state_1;
    }

    void Command_t6()
    {
        Random.state = state_2;
    }

    void Command_t7()
    {
        Debug.Log(Random.Range(0,10000));
    }
    void Command_t8()
    {


        Random.InitState(stateSeed_1);
        Random.state = state_1;
        
    }
    /// <summary>
    /// Captured generator states shared by the t3 to t6 commands.
    /// </summary>
    public static  Random.State state_1;
    public static  Random.State state_2;

    void Command_t9()
    {
        // Logs the size of the unit pool; t15 also logs _shipUnitPool so the two counts can be
        // compared.
        Debug.Log(Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool.Count);
    }
    void Command_t10()
    {
        Singleton<BattleManager>.Instance().battleResultInfos.Clear();
    }
    void Command_t11()
    {
        // Shows or hides the main camera's first child.
        Singleton<UIManager>.Instance().mainCamera.transform.GetChild(0).gameObject.SetActive(true);
    }

    void Command_t12()
    {
        Singleton<UIManager>.Instance().mainCamera.transform.GetChild(0).gameObject.SetActive(false);
    }

    void Command_t13(){
        Material material = Materials.GetMaterial("Font/SourceHanSansCN-Normal0 Outline_DarkRed Material");
        // t13 and t14 swap the shared font material on the object named TextTest between two
        // outline materials.
        GameObject.Find("TextTest").GetComponent<TextMeshProUGUI>().fontSharedMaterial = material;

}

    void Command_t14(){
        Material material = Materials.GetMaterial("Font/SourceHanSansCN-Normal0 Outline_DarkBlue Material");
        GameObject.Find("TextTest").GetComponent<TextMeshProUGUI>().fontSharedMaterial = material;
    }

    void Command_t15(){
        Debug.Log(Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool.Count);
        Debug.Log(Singleton<WantedManager>.Instance().wantedProcess._shipUnitPool.Count);
    }


    void Command_fixedTimeStep(string str)
    {
        float num;
        if (!float.TryParse(str, out num))
            num = 1;

        VFXManager.fixedTimeStep = num;
        // The maximum delta is three times the step, so "fixedTimeStep 0.02" gives 0.06, and
        // unparsable input gives 1 and 3.
        VFXManager.maxDeltaTime = (num )* 3;
    }

    void Command_clearitem()
    {
        Singleton<ItemManager>.Instance().itemUnits.Clear();
        Singleton<ItemManager>.Instance().itemCannons.Clear();
        Singleton<ItemManager>.Instance().itemSupports.Clear();


        // Fires refreshInventory after clearing the three item lists so listeners can redraw the
        // inventory.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshInventory);

    }

    void Command_setbe(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
            num = 1;

        // Overwrites the battle event id of the current wanted entry.
        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.battleEventID = num;

    }

    void Command_allrace()
    {
        Singleton<ShipDatasManager>.Instance().currentPilotData.race = Race.All;
    }

    void Command_gc()
    {
        // The manager's cache is cleared before Unity unloads unused assets.
        Singleton<ResourcesManager>.Instance().ClearCache();
        Resources.UnloadUnusedAssets();
    }

    //AddTalent

    void Command_addtalent(string str1)
    {
        int num;
        if (!int.TryParse(str1, out num))
            num = 1;

        Singleton<ShipDatasManager>.Instance().currentPilotData.AddTalent(num);
    }

    void Command_setrandomtalent(string str1,string str2)
    {
        int num;
        if (!int.TryParse(str1, out num))
            num = 1;
        // The first word is shifted by one before it is used as an index, so "setrandomtalent 0 5"
        // adds talent 5 and removes the entry at index 1.
        num++;
        int num2;
        if (!int.TryParse(str2, out num2))
            num2 = 1;

        TalentSkill talentSkill = CreateSkill(Singleton<ShipDatasManager>.Instance().currentPilotData.talents, Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills,num2);
        // A new skill that implements IProcessInited gets OnProcessInited before the old entry is
        // removed.
        if (talentSkill != null && talentSkill is IProcessInited)
        {
            (talentSkill as IProcessInited).OnProcessInited();
        }

        // Remove is called on the skill before it leaves the list. The same index is then dropped
        // from talents, which relies on the two lists staying paired.
        Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills[num].Remove();
        Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills.RemoveAt(num);
        Singleton<ShipDatasManager>.Instance().currentPilotData.talents.RemoveAt(num);

        BannerPanel panel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        // Hiding and then showing the banner panel redraws it with the changed talents.
        panel.Hide();
        panel.Show();

    }

    /// <summary>
    /// Resolves the skill class from the talent data's SkillPath. If no such type exists, it logs
    /// and returns null; otherwise it creates the skill and adds one Talent and one skill to the
    /// two lists, keeping them index-paired. The skill is initialized with the current player ship
    /// data.
    /// </summary>
    TalentSkill CreateSkill( List<Talent> talents,  List<TalentSkill> talentSkills, int id)
    {
        DataTalent talentData = DataTalentManager.Instance().GetDataByID(id);
        Type type = Type.GetType(FilePath.GetNameWithPath(talentData.SkillPath));
        if(type == null)
        {
            DebugLog.LogError(FilePath.GetNameWithPath(talentData.SkillPath) + " Path is Invalid");
            return null;
        }

        TalentSkill talentSkill = Activator.CreateInstance(type) as TalentSkill;

        Talent talent = new Talent(id);
        talents.Add(talent);
        talentSkill.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, talent, talentData);

        talentSkills.Add(talentSkill);

        return talentSkill;

    }

    void Command_adddays(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
            num = 1;

        Singleton<WantedManager>.Instance().wantedProcess.AddDays(num);
    }

    void Command_addbountyevent(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
            num = 1;

        Singleton<WantedManager>.Instance().wantedProcess.AddBountyEvent(num);
    }

    void Command_timescale(string str)
    {
        float num;
        if(!float.TryParse(str, out num))
            num = 1;
        // Also stored in Define.timeScale, so Command_resume returns to this speed after a pause.
        Define.timeScale = num;
        Time.timeScale = num;
    }
    void Command_victory(string str)
    {
        int id;
        if (!int.TryParse(str, out id))
            id = 1;

        // Clears pilots, marks the run as a win and ends the save before the result panel opens
        // with the given id and ProcessOverOver as its callback.
        Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots.Clear();
        Singleton<WantedManager>.Instance().wantedProcess.processStatus = WantedProcessStatus.Win;
        Singleton<SaveManager>.Instance().EndSave();
        Singleton<UIManager>.Instance().ShowPanel<ProcessOverPanel>(FilePath.processOverPanel, UI_Layer.System, (panel) =>
        {
            panel.Init(id, Singleton<WantedManager>.Instance().ProcessOverOver);
        }, false);

    }


    void Command_unitnum(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
            num = 1;

        int unitNum = 0;

        // Counts pool entries whose ID equals the given number and logs the total.
        foreach (var item in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool)
        {
            if (item.ID == num)
            {
                unitNum++;
            }
        }
        Debug.Log(unitNum);

    }

    void Command_bossfightcurrent(string str)
    {
        int num;
        if (!int.TryParse(str, out num))
            num = 1;

        // Replaces the enemy id at the boss fight's current position, then refreshes that panel.
        HistoryBossFightProcess.enemyIDs[HistoryBossFightProcess.current] = num;
        Singleton<UIManager>.Instance().GetPanel<HistoryBossFight>(FilePath.historyBossFight).Refresh();
    }

    void Command_web()
    {
        Singleton<UIManager>.Instance().ShowTips(true, "成就完成:",null);
    }

    void Command_resetachi()
    {
        Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().achievementDatas.Clear();
        // Clears the achievement data and lets AchievementManager rebuild it in place through ref;
        // resettutorial does the same for tutorials.
        Singleton<AchievementManager>.Instance().InitAchievementData(ref Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().achievementDatas);
    }
    void Command_resettutorial()
    {
        Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().tutorials.Clear();
        Singleton<TutorialManager>.Instance().InitSignNormalTutorial(ref Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().tutorials);
    }

    void Command_clearsteamachi()
    {
        Command_resetachi();

        // Runs after the local achievement reset; passing true makes Steam reset achievements as
        // well as stats.
        SteamUserStats.ResetAllStats(true);
    }

    void Command_break()
    {
        Singleton<BattleManager>.Instance().enemyShip.breakSystem.Break();
    }

    void Command_opendata()
    {
        Singleton<UIManager>.Instance().ShowPanel<StatisticAndAchievementInfoPanel>(FilePath.statisticAndAchievementInfoPanel, UI_Layer.Overlay, null);
    }

    void Command_recoverdata()
    {
        SaveData saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        // Like unlock, this raises the levels, but it sets every ship's level and difficulty
        // without checking unlock requirements or touching unlock flags.
        saveData.totalLV = Define.lvLimit;
        foreach (SaveDataShip item in saveData.saveDataShips)
        {

            item.lv = Define.shiplvLimit;
            item.difficulty = Define.difficultyLimit;


        }
        Singleton<SaveManager>.Instance().SavePermanentData();
    }

    void Command_resettreasureunlock()
    {
        // Empties treasuresAdded and saves the permanent data.
        Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().treasuresAdded.Clear();
        Singleton<SaveManager>.Instance().SavePermanentData();

    }

    void Command_alltreasure()
    {
        foreach (var item in DataTreasureManager.Instance().GetDataListByInGame(true))
        {
            // Adds every in-game treasure through the overload that takes the data item and 1.
            Singleton<ItemManager>.Instance().AddTreasure(item,1);
        }
    }

}
