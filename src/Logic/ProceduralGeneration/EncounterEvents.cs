/*
 * Builds and runs encounter events. An EncounterEvent loads its rows by ID, and InitOptions turns
 * each row into an Option whose contents are OptionContent instances created by reflection from up
 * to three script names. Event records the event in WantedManager's eventProcess, saves and shows
 * the event panel. An Option's Do picks one content per group by weight, runs it, and then jumps
 * to another event, ends the event through EventOver, or hangs it up. Ending clears the event
 * progress and Define's event value collections.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using Utils;

public class EncounterEvent : IData
{
    public string eventName;
    public string des;
    public int ID { get; private set; }

    /// <summary>
    /// One row per option; the first row also supplies the name and description.
    /// </summary>
    public List<DataEncounterEvents> dataEncounterEvents;

    public List<Option> options = new List<Option>();

    /// <summary>
    /// Set by Option.Do to the option that last ran.
    /// </summary>
    public Option currentOption;

    /// <summary>
    /// Leaves ID at 0 and no rows loaded; InitOptions needs dataEncounterEvents set first.
    /// </summary>
    public EncounterEvent()
    {
        
    }

    public EncounterEvent(int ID)
    {
        this.ID = ID;
        ReadFromCSV();
    }

    /// <summary>
    /// With no rows for the ID, eventName and des keep their previous values.
    /// </summary>
    public void ReadFromCSV()
    {
        dataEncounterEvents = DataEncounterEventsManager.Instance().GetDataListByID(ID);
        if (dataEncounterEvents.Count == 0)
        {
            return;
        }
        eventName = dataEncounterEvents[0].Name;
        des = dataEncounterEvents[0].Des;
    }

    /// <summary>
    /// Appends without clearing, so calling it twice duplicates every option. order counts rows
    /// from 0 and is what EventHangUp later stores as the current option.
    /// </summary>
    public void InitOptions()
    {
        int order = 0;
        foreach (DataEncounterEvents data in dataEncounterEvents)
        {
            List<OptionContent> contents = new List<OptionContent>();
            // An empty script name skips that slot; each created content gets its slot index 0, 1
            // or 2 as its order.
            if (data.OptionScript1 != "")
            {
                contents.Add(CreateInstanceOptionContent(data.OptionScript1, data.Weight1, data.Group1, data.Args1, data.Jump1, 0));
            }
            if (data.OptionScript2 != "")
            {
                contents.Add(CreateInstanceOptionContent(data.OptionScript2, data.Weight2, data.Group2, data.Args2, data.Jump2, 1));
            }
            if (data.OptionScript3 != "")
            {
                contents.Add(CreateInstanceOptionContent(data.OptionScript3, data.Weight3, data.Group3, data.Args3, data.Jump3, 2));
            }
            options.Add(new Option(this, contents, data.OptionDes, data.ID, order, data.RaceSpecial));
            order++;
        }
    }

    /// <summary>
    /// Resolves the script name through FilePath.GetNameWithPath to a type and creates it with its
    /// parameterless constructor; the type must derive from OptionContent.
    /// </summary>
    OptionContent CreateInstanceOptionContent(string dataPath, int weight, int group, int[] args, int[] jumpID, int order)
    {
        var type = System.Type.GetType(FilePath.GetNameWithPath(dataPath));
        if (type == null)
        {
            Debug.LogWarning(FilePath.GetNameWithPath(dataPath) + " Path is Invalid");
        }
        var o = System.Activator.CreateInstance(type) as OptionContent;
        o.Init(weight, group, args, jumpID, order);
        return o;
    }

    #region Static
    /// <summary>
    /// 开启一个遭遇事件，并记录进存档
    /// </summary>
    public static void Event(int ID, List<string> desReplaces = null, int order = -1, bool save = true)
    {
        // Outside a wanted run nothing is recorded or saved, but the panel is still shown and the
        // start event still fires.
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            var eventProcess = Singleton<WantedManager>.Instance().eventProcess;
            eventProcess.currentEvent = ID;
            eventProcess.currentOption = order;
            eventProcess.currentEncounterEventsReplaces = desReplaces;
            // Takes this ID out of the run's event pool before saving.
            Singleton<WantedManager>.Instance().wantedProcess.eventPool.Remove(ID);
            if (save)
            {
                Singleton<SaveManager>.Instance().Save();
            }
        }
        Singleton<UIManager>.Instance().ShowPanelCallbackBeforeAndAftarShow<EncounterEventPanel>(FilePath.encounterEventPanel, UI_Layer.Middle,
            panel =>
            {
                // On success the inventory enters event mode and the listed panels are hidden; if
                // Init reports no usable option the event ends at once.
                if (panel.Init(ID, desReplaces)) //调用初始化
                {
                    Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel).EventOn();
                    Singleton<UIManager>.Instance().HidePanels(panel, FilePath.vacationEventPanel, FilePath.bountyPanel, FilePath.wantedPanel, FilePath.choicePanel,FilePath.historyProcessStatistics, FilePath.historyBossFight);
                }
                else //如果初始化失败
                {
                    EventOver();
                    Debug.LogError("No valued Option");
                }
            },
            panel =>
            {
                // When Event received an option index other than -1, the button at that index is
                // clicked automatically.
                if(Singleton<WantedManager>.Instance().eventProcess.currentOption != -1)
                {
                    panel.eventButtons[Singleton<WantedManager>.Instance().eventProcess.currentOption].Click();
                }
            });
        Singleton<EventCenter>.Instance().EventTrigger<int>(EventName.alleventStart, ID);
    }

    /// <summary>
    /// Hides the panel without destroying it and stores order as the current option, saving only
    /// the event process and only when the value changed.
    /// </summary>
    public static void EventHangUp(int order)
    { 
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.encounterEventPanel);
        if(Singleton<WantedManager>.Instance().eventProcess.currentOption != order)
        {
            Singleton<WantedManager>.Instance().eventProcess.currentOption = order;
            Singleton<SaveManager>.Instance().SaveEventProcess();
        }
    }

    public static void EventOver()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            var eventProcess = Singleton<WantedManager>.Instance().eventProcess;
            // Only IDs above 999 raise eventOver; lower IDs still have their progress reset.
            if(eventProcess.currentEvent > 999)
            { 
                Singleton<EventCenter>.Instance().EventTrigger(EventName.eventOver);
            }
            // 0 and -1 mark that no event or option is in progress; Event's second callback checks
            // for this -1.
            eventProcess.currentEvent = 0;
            eventProcess.currentOption = -1;
            eventProcess.currentEncounterEventsReplaces = null;
        }
        // Cleared even outside a wanted run, so the next event starts with empty values.
        Define.defineValue.eventValues.Clear();
        Define.defineValue.eventListValues.Clear();
        Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel).EventOff();
        Singleton<UIManager>.Instance().HidePanel(FilePath.encounterEventPanel);
        Singleton<UIManager>.Instance().ShowAllPanel(Singleton<UIManager>.Instance().GetPanel<EncounterEventPanel>(FilePath.encounterEventPanel));
        Singleton<SaveManager>.Instance().Save();
    }
    #endregion

    /// <summary>
    /// Maps a tag to an icon under FilePath.iconCommon; Unknown and any unlisted tag load "other".
    /// Most names follow the tag, but Repaire loads "repair" and Exchange loads "transfer".
    /// </summary>
    public static Sprite GetSpriteByTag(EncounterEventTag encounterEventTag)
    {
        switch (encounterEventTag)
        {
            case EncounterEventTag.ShipUnit:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "unit");
            case EncounterEventTag.Treasure:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "treasure");
            case EncounterEventTag.StarCoin:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "starcoin");
            case EncounterEventTag.Upgrade:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "upgrade");
            case EncounterEventTag.Expansion:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "expansion");
            case EncounterEventTag.Material:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "material");
            case EncounterEventTag.Repaire:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "repair");
            case EncounterEventTag.Shop:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "shop");
            case EncounterEventTag.Shield:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "shield");
            case EncounterEventTag.SlotRefit:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "slotrefit");
            case EncounterEventTag.Move:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "move");
            case EncounterEventTag.Exchange:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "transfer");
            case EncounterEventTag.Unknown:
            default:
                return Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "other");
        }
    }
}

/// <summary>
/// One choice in an encounter: its contents, its formatted description, and whether it can
/// currently be taken.
/// </summary>
public class Option
{
    public List<OptionContent> optionContents = new List<OptionContent>();

    public List<Item> items = new List<Item>();

    public string des;

    /// <summary>
    /// Event opened after Do; 0 ends the event instead. Taken from a chosen content's first jump
    /// ID, so a later group overwrites an earlier one.
    /// </summary>
    public int jumpID;

    /// <summary>
    /// Index of the content chosen for the last group Do processed.
    /// </summary>
    public int currentContentIndex;

    /// <summary>
    /// False when any content's Check failed; Do then does nothing.
    /// </summary>
    public bool check;

    public bool isHide;

    /// <summary>
    /// When true, Do hides the panel instead of jumping or ending.
    /// </summary>
    public bool isHangUp;

    public int eventID;

    public int raceSpecial;

    public EncounterEvent encounterEvent;

    /// <summary>
    /// Description replacements handed to the next event; cleared by Init.
    /// </summary>
    public List<string> nextDesReplaces = new List<string>();

    public Dictionary<string, string> currentDesReplaces = new Dictionary<string, string>();

    public int order;

    public Option()
    {
    }

    public Option(EncounterEvent encounterEvent, List<OptionContent> optionContents, string des, int eventID, int order, int raceSpecial)
    {
        this.encounterEvent = encounterEvent;
        this.optionContents = optionContents;
        this.eventID = eventID;
        this.order = order;
        this.raceSpecial = raceSpecial;
        currentDesReplaces.Clear();
        List<int> list = new List<int>();
        // Arguments of all contents are flattened in order: contents with args {5} and {2,3} fill
        // placeholders 0, 1 and 2 with 5, 2 and 3.
        for (int i = 0; i < optionContents.Count; i++)
        {
            for (int j = 0; j < optionContents[i].args.Length; j++)
            {
                list.Add(optionContents[i].args[j]);
            }
        }
        // Boxes each int into an object array so string.Format takes them as separate arguments
        // rather than one array.
        var a = System.Collections.ArrayList.Adapter(list).ToArray(typeof(object));

        try
        {
            this.des = string.Format(Lean.Localization.LeanLocalization.GetTranslationText(des), a);
        }
        catch (System.Exception)
        {
            // A bad format string logs the event's first row ID before rethrowing.
            Debug.LogError(encounterEvent.dataEncounterEvents[0].ID);
            throw;
        }

        // Each content gets its back reference before OnOptionInit, which may rewrite the
        // description; Init runs only after all have done so.
        foreach (OptionContent i in optionContents)
        {
            i.option = this;
            i.OnOptionInit(ref this.des);
        }

        Init();
    }

    /// <summary>
    /// Stops at the first content whose Check fails, so later contents are not checked.
    /// </summary>
    public void Init()
    {
        check = true;
        nextDesReplaces.Clear();
        foreach (OptionContent i in optionContents)
        {
            if (!i.Check())
            {
                check = false;
                return;
            }
        }
    }

    public void Do()
    {
        if (!check)
        {
            return;
        }
        encounterEvent.currentOption = this;
        // Contents are grouped by group number; each group picks one content by weight, so two
        // groups mean two contents run.
        Dictionary<int, List<OptionContent>> keyValuePairs = new Dictionary<int, List<OptionContent>>();
        for (int i = 0; i < optionContents.Count; i++)
        {
            if (!keyValuePairs.ContainsKey(optionContents[i].group))
            {
                keyValuePairs.Add(optionContents[i].group, new List<OptionContent>() { optionContents[i] });
            }
            else
            {
                keyValuePairs[optionContents[i].group].Add(optionContents[i]);
            }
        }
        OptionContent optionContent = null;
        foreach (var i in keyValuePairs)
        {
            Dictionary<OptionContent, int> keyValuePairs1 = new Dictionary<OptionContent, int>();
            foreach (var j in i.Value)
            {
                keyValuePairs1.Add(j, j.weight);
            }
            // Picks one of the group's contents from their weights.
            optionContent = keyValuePairs1.CaculateWeight();
            currentContentIndex = optionContents.IndexOf(optionContent);
            // A content without jump IDs leaves jumpID as it was, possibly set by an earlier
            // group.
            if (optionContent.jumpID.Length != 0)
            {
                jumpID = optionContent.jumpID[0];
            }
            optionContent.Do();
        }
        // Listeners receive this option after all chosen contents have run and before the event
        // moves on.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.optionTrigger, this);
        if (isHangUp == false)
        {
            if (jumpID != 0)
            {
                // The next event opens with nextDesReplaces and the default order -1, and is
                // saved.
                EncounterEvent.Event(jumpID, nextDesReplaces);
            }
            else
            {
                EncounterEvent.EventOver();
            }
        }
        else
        {
            EncounterEvent.EventHangUp(order);
        }
    }
}
