/*
 * Holds the key rebinding rows. Each rebind button writes its row's name into inputOverlay.
 * Enabling the panel refreshes every binding's display, and ResetKey restores defaults. Disabling
 * the panel raises keysignerRefresh, which KeySigner instances handle by re-reading their icons.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;

public class KeyRebindPanel : BasePanel
{
    public Transform nameBase;
    private List<TextMeshProUGUI> nameList;
    private List<RebindActionUI> list;
    public TextMeshProUGUI inputOverlay;

    protected override void Awake()
    {
        base.Awake();
        // Inactive children are included, whereas the name labels are collected from active
        // objects only.
        list = GetComponentsInChildren<RebindActionUI>(true).ToList();
        nameList = nameBase.GetComponentsInChildren<TextMeshProUGUI>().ToList();
        foreach (var item in list)
        {
            item.GetComponentInChildren<ButtonExtension>().AddOnClick(()=> 
            { 
                var index = list.IndexOf(item);
                // The list is treated as two halves sharing one set of names. With 10 rows, a
                // click on row 7 shows name 2.
                if(index>=list.Count/2)
                {
                    index -= list.Count / 2;
                }
                inputOverlay.text = nameList[index].text; 
            });
        }
    }

    private void OnEnable()
    {
        foreach (var item in list)
        {
            item.UpdateBindingDisplay();
        }
    }

    public void ResetKey()
    {
        foreach (var item in list)
        {
            // Rows with empty binding text are skipped. Raising keyboardShowOn then makes every
            // KeySigner redraw its icon.
            if (!string.IsNullOrEmpty(item.bindingText.text))
            {
                item.ResetToDefault();
            }
        }
        EventCenter.Instance().EventTrigger(EventName.keyboardShowOn);
    }

    private void OnDisable()
    {
        EventCenter.Instance().EventTrigger(EventName.keysignerRefresh);
    }
}
