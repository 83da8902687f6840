/*
 * Holds one tutorial's saved progress and shows its panel when a named event fires. SignIn
 * registers an EventCenter listener that opens panel T on the System layer and hands it this
 * tutorial. The listener then removes itself through SignOut, so it acts once per SignIn.
 */
using LitJson.Extensions;
using UnityEngine;
using UnityEngine.Events;

public class Tutorial
{
    public bool isOver;
    public string panelName;
    public string eventName;
    public string dicName;
    public int count;
    private UnityAction action;
    [JsonIgnore]
    public TutorialBasePanel panel;

    public Tutorial()
    {
    }

    public Tutorial(string panelName)
    {
        isOver = false;
        this.panelName = panelName;
    }


    public bool IsOver()
    {
        return isOver;
    }

    public void SetOver()
    {
        isOver = true;
        // Saves permanent data at once, so the finished state is kept.
        Singleton<SaveManager>.Instance().SavePermanentData();
    }

    public void SignIn<T>(string panelName, string eventName) where T : BasePanel
    {

        this.eventName = eventName;
        action = () =>
        {
            Singleton<UIManager>.Instance().ShowPanel<T>(panelName, UI_Layer.System, (panel) =>
            {
                (panel as TutorialBasePanel).Init(this);
            });

            SignOut();
        };
        Singleton<EventCenter>.Instance().AddEventListener(eventName, action);
    }

    public void SignOut()
    {
        if (action != null)
        {
            Singleton<EventCenter>.Instance().RemoveEventListener(eventName, action);
        }
        action = null;
    }

}
