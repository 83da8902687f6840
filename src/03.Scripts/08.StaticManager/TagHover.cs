/*
 * Passes clicks through a hover tag: a pointer click invokes the onClick of the nearest Button on
 * this object or a parent, then runs the exit handler to clear the hover.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Utils.UtilsClass;

public class TagHover : BaseHover
{
    protected override void Awake()
    {
        base.Awake();

        SetEventTrigger(EventTriggerType.PointerClick, eventTrigger, OnButtonClick);
    }

    private void OnButtonClick(BaseEventData baseEventData)
    {
        Button button = GetComponentInParent<Button>();

        if(button != null)
        {
            button.onClick.Invoke();
            OnPointExit(baseEventData);
        }
    }
}
