/*
 * Links hovering over a tag with the buttons on the vacation map. Entering the tag calls
 * OtherPointEnter on active buttons whose showID equals index, and leaving calls OtherPointExit on
 * every active button. OtherPointEnter and OtherPointExit on this class let other code drive this
 * tag's transition.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class VacationTagHover : MonoBehaviour
{
    private SelectableExtension selectableExtension;
    public int index;
    public TextMeshProUGUI text;
    /// <summary>
    /// True only while OtherPointEnter or OtherPointExit runs; the pointer handlers return early
    /// while it is set, so transitions driven from outside do not fan out to the buttons again.
    /// </summary>
    bool   otherTrigger = false;
    private void Awake()
    {
        selectableExtension = GetComponent<SelectableExtension>();
        text = GetComponentInChildren<TextMeshProUGUI>();
        selectableExtension.AddPointEnter(OnPointEnter);
        selectableExtension.AddPointExit(OnPointExit);
    }

    public void OtherPointEnter()
    {
        otherTrigger = true;
        selectableExtension.DoTransition(1);
        otherTrigger = false;
    }
    
    public void OtherPointExit()
    {
        otherTrigger = true;
        selectableExtension.DoTransition(0);
        otherTrigger = false;
    }

    private void OnPointEnter()
    {
        if(otherTrigger)
            return;
        
        foreach (var button in Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel).vacationMapPanel.buttons)
        {
            if (button.gameObject.activeInHierarchy)
            {
                if (button.eventGroupItem.showID == index)
                {
                    button.OtherPointEnter();
                }
            }
        }
    }
    
    
    private void OnPointExit()
    {
        if(otherTrigger)
            return;
        
        foreach (var button in Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel).vacationMapPanel.buttons)
        {
            if (button.gameObject.activeInHierarchy)
            {
                // Exit clears every active button, not just the ones matching index.
                button.OtherPointExit();
            }
        }
    }
}
