/*
 * This is the base class for battle events. AddBattleEventSkill resolves the configured SkillPath
 * to a type by reflection, creates an instance and calls Init. Init stores the event data, ship
 * data and controller, copies the integer Args into args, and then runs InitBattleSkill.
 * Subclasses read args and drive an event panel that is fetched lazily from the BattlePanel to
 * show info and the normal, fail, success or over state.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;

public class BattleEventSkill : BattleSkill
{
    public DataBattleEvent dataBattleEvent;

    private BattleEventPanel eventPanel;

    public List<int> args = new List<int>();

    public virtual void Init(DataBattleEvent dataBattleEvent, ShipData shipData, ShipController shipController)
    {
        this.dataBattleEvent = dataBattleEvent;
        this.shipData = shipData;
        this.shipController = shipController;
        // Values are appended to args, so it holds exactly the configured values only after a
        // single Init.
        for (int i = 0; i < dataBattleEvent.Args.Length; i++)
        {
            args.Add(dataBattleEvent.Args[i]);
        }

        // This runs last, so an override of InitBattleSkill already sees args and the ship
        // references.
        InitBattleSkill();
    }


    public virtual float ShowPanel()
    {
        if (eventPanel == null)
        {
            eventPanel=Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel).eventPanel;
        }
      return  eventPanel.Init(dataBattleEvent.ID, this);
    }

    protected void RefreshInfo(string text)
    {
        if (eventPanel == null)
        {
            eventPanel=Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel).eventPanel;
        }
        eventPanel.RefreshInfo(text);
    }

    protected void Blink()
    {
         
    }

    protected void BlinkPreview()
    {
      
    }

    public void RemoveListener()
    {
        RemoveBattleSkill();
    }

    /// <summary>
    /// The resolved type must derive from BattleEventSkill and have a public parameterless
    /// constructor, as Activator.CreateInstance requires.
    /// </summary>
    public static   BattleEventSkill AddBattleEventSkill(DataBattleEvent data, ShipData shipData,
        ShipController shipController)
    {
        var skillType =
            System.Type.GetType(FilePath.GetNameWithPath(data.SkillPath));
        if (skillType == null)
        {
            Debug.LogError(FilePath.GetNameWithPath(data.SkillPath) + " Path is Invalid");
        }

        var skill = System.Activator.CreateInstance(skillType) as BattleEventSkill;
        skill.Init(data, shipData, shipController);
        return skill;
    }

    /// <summary>
    /// These state setters use eventPanel directly, and eventPanel is assigned only by ShowPanel or
    /// RefreshInfo, so one of those must have run first.
    /// </summary>
    protected void SetNormal()
    {
        eventPanel.SetNormal();
    }

    protected void SetFail()
    {
        eventPanel.SetFail();
    }

    protected void SetSucc()
    {
        eventPanel.SetSucc();
    }
    protected void SetOver()
    {
        eventPanel.SetOver();
    }
}
