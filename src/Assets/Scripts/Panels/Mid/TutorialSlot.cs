/*
 * A tutorial list entry. Init stores the DataTutorial and click callback, then shows the
 * translated slot name, or "???" with the button disabled when data is null. Click is wired to the
 * child ButtonExtension in Awake and passes this slot to the callback only when both data and the
 * callback are set.
 */
using System;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;

public class TutorialSlot : MonoBehaviour
{
    public DataTutorial data;
    private TextMeshProUGUI text;
    private Action<TutorialSlot> action;
    private ButtonExtension buttonExtension;
    public GameObject selected;

    private void Awake()
    {
        buttonExtension = GetComponentInChildren<ButtonExtension>();
        buttonExtension.AddOnClick(Click);
        text = GetComponentInChildren<TextMeshProUGUI>();
    }

    public void Click()
    {
        // Blank locked slots have null data, so Show's automatic click on them does nothing.
        if (data == null)
        {
            return;
        }
        if (action != null)
        {
            action(this);
        }
    }

    public void Init(DataTutorial data, Action<TutorialSlot> action)
    {
        this.data = data;
        this.action = action;
        if (data == null)
        {
            buttonExtension.enabled = false;
            text.text = "???";
        }
        else
        {
            buttonExtension.enabled = true;
            text.text = LeanLocalization.GetTranslationText(data.SlotName);
        }
    }
}
