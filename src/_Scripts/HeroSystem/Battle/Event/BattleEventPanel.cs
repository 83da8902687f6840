/*
 * Fills one battle event's panel and then tracks its status. Awake caches the icon image and the
 * three text children. Init writes the event's icon and description, clears the progress text,
 * resets the state line and returns how long to wait before the battle. Init needs Awake to have
 * run, because it writes to those cached children. After Init, RefreshInfo and the four Set
 * methods update the panel as the battle goes on.
 */
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗事件面板（BattlePanel的子面板）：事件图标、描述、进度信息和完成状态
/// </summary>
public class BattleEventPanel : BasePanel
{
    public int eventID;
    public float showTime = 1f;
    private Image icon;
    private TextMeshProUGUI des;
    private TextMeshProUGUI info;
    private TextMeshProUGUI state;

    protected override void Awake()
    {
        base.Awake();
        icon = GetController<Image>("EventIcon");
        des = GetController<TextMeshProUGUI>("EventDes");
        info = GetController<TextMeshProUGUI>("EventInfo");
        state = GetController<TextMeshProUGUI>("EventState");
    }

    /// <summary>
    /// 显示事件，返回战斗开始前等待的时间
    /// </summary>
    public float Init(int battleEventID, BattleEventSkill skill)
    {
        eventID = battleEventID;
        Show();
        // The sprite path is the icon prefix with the ID appended, so event 3 loads
        // FilePath.iconBattleEvent + "3".
        icon.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconBattleEvent + battleEventID);
        // The key is built from the ID, so event 3 reads BattleEvent/3/Des.
        des.text = LeanLocalization.GetTranslationText(string.Format("BattleEvent/{0}/Des", battleEventID));
        // Cleared so that progress text from an earlier event does not stay on screen until
        // RefreshInfo writes new text.
        info.text = string.Empty;
        SetNormal();
        // The wait is the showTime field, 1 second unless set on the component, and does not
        // depend on the event.
        return showTime;
    }

    public void RefreshInfo(string text)
    {
        info.text = text;
    }

    public void SetNormal()
    {
        SetState("Normal", RareColor.eventButtonTitle);
    }

    public void SetFail()
    {
        SetState("Fail", RareColor.historyLose);
    }

    public void SetSucc()
    {
        SetState("Succ", RareColor.historyWin);
    }

    public void SetOver()
    {
        SetState("Over", RareColor.eventGray);
    }

    private void SetState(string stateName, string color)
    {
        // The label key is BattleEventPanel/ plus the state name, such as BattleEventPanel/Fail,
        // and its translation is wrapped in the given colour.
        state.text = RareColor.GetColorForm(color, LeanLocalization.GetTranslationText("BattleEventPanel/" + stateName));
    }
}
