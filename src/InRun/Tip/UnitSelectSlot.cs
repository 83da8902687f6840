/*
 * Acts as one slot in a panel that pairs input units with output units. The panel holds the
 * parallel lists selectInputLists and selectOutputLists, and the pair it is currently handling in
 * currentUnitDataInput and currentUnitDataOutput. A filled slot shows its input unit through an
 * ItemCell; an empty one shows a visual effect. A click or a drop either empties the slot or
 * stores the panel's current pair in it, up to useTimes pairs. Init must run before any handler,
 * since all of them use panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.VFX;
using TMPro;
using UnityEngine.EventSystems;

public class UnitSelectSlot : MonoBehaviour
{
    public UnitData unitDataInput;
    public UnitData unitDataOutput;
    public VisualEffect ve;
    public EventTrigger eventTrigger;
    public ItemCell selectCell;
    BaseHandleUnitPanel panel;
    public ButtonExtension buttonExtension;
    protected Material equiptBlueMaterial;
    protected Material equiptYellowMaterial;
    protected Material equiptRedMaterial;


    private void Awake()
    {
        equiptYellowMaterial = Materials.GetMaterial(FilePath.outlineUnitEquiptYellow);
        equiptBlueMaterial = Materials.GetMaterial(FilePath.outlineUnitEquiptBlue);
        equiptRedMaterial = Materials.GetMaterial(FilePath.outlineUnitEquiptRed);

        buttonExtension.AddOnClick(OnClick);
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointEixt);

        // Drops take the same path as clicks, but they pass their event data on.
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.Drop, eventTrigger, OnDrop);
    }

    public void Init(BaseHandleUnitPanel baseHandleUnitPanel)
    {
        panel = baseHandleUnitPanel;

        unitDataInput = null;
        unitDataOutput = null;

        selectCell.gameObject.SetActive(false);
        ve.gameObject.SetActive(true);
    }

    public void Refresh(UnitData input, UnitData output)
    {
        unitDataInput = input;
        unitDataOutput = output;

        if (input != null)
        {
            selectCell.gameObject.SetActive(true);
            ve.gameObject.SetActive(false);
            selectCell.Refresh(input);
        }
        else
        {
            selectCell.gameObject.SetActive(false);
            ve.gameObject.SetActive(true);
        }

        // Lets the panel update after every change, including when the slot is cleared.
        panel.MarkOn();
    }

    public void OnPointEnter()
    {
        if (panel.selectInputLists.Contains(unitDataInput) && !Singleton<DragManager>.Instance().isDragging)
        {
            panel.currentUnitDataInput = unitDataInput;
            // The two lists are kept index-aligned, so the input's index also locates its output.
            panel.currentUnitDataOutput = panel.selectOutputLists[panel.selectInputLists.IndexOf(unitDataInput)];
            panel.SeletedCreateTips();
        }

        // Entering always turns the effect yellow. OnPointEixt then sets it back to blue when the
        // panel has a current input, or red when it does not.
        ve.SetVector4("Color", RareColor.equiptYellow);
    }

    public void OnPointEixt()
    {
        if (Singleton<DragManager>.Instance().isDragging)
        {
            if (panel.currentUnitDataInput != null)
            {
                ve.SetVector4("Color", RareColor.equiptBlue);
            }
            else
            {
                ve.SetVector4("Color", RareColor.equiptRed);
            }
            return;
        }

        if (panel.currentUnitDataInput == null)
        {
            ve.SetVector4("Color", RareColor.equiptRed);
        }
        else
        {
            ve.SetVector4("Color", RareColor.equiptBlue);
        }
    }

    public void OnDrop(BaseEventData baseEventData)
    {
        ClickOrDrop(baseEventData);
    }

    public void OnClick()
    {
        ClickOrDrop(null);
    }

    public void ClickOrDrop(BaseEventData data)
    {
        // An occupied slot is emptied when its own pair is current or when nothing is current. Its
        // pair leaves both lists, the panel's check is cleared and the current pair is reset.
        if (unitDataInput != null && (panel.currentUnitDataInput == null || unitDataInput == panel.currentUnitDataInput))
        {
            panel.selectInputLists.Remove(unitDataInput);
            panel.selectOutputLists.Remove(unitDataOutput);
            Refresh(null, null);
            panel.SetCheck(false);
            panel.currentUnitDataInput = null;
            panel.currentUnitDataOutput = null;
            return;
        }

        // A different current pair replaces the slot's unit: the old pair is removed first, so
        // Confirm can store the new one.
        if (panel.currentUnitDataInput != null && unitDataInput != null)
        {
            panel.selectInputLists.Remove(unitDataInput);
            panel.selectOutputLists.Remove(unitDataOutput);
            Refresh(null, null);
        }

        // After a successful store, the colour is reset as on leaving. A drop is then re-sent to
        // the event center with its data; clicks pass null and skip this step.
        if (Confirm())
        {
            OnPointEixt();
            if (data != null)
            {
                Singleton<EventCenter>.Instance().EventTrigger(EventName.drop, data);
            }
        }
    }

    bool Confirm()
    {
        // Refuses when the lists already hold useTimes pairs, when no full pair is current, or
        // when the current input already sits in the lists.
        if (panel.selectInputLists.Count == panel.useTimes)
        {
            return false;
        }

        if (panel.currentUnitDataInput == null || panel.currentUnitDataOutput == null)
        {
            return false;
        }

        if (panel.selectInputLists.Contains(panel.currentUnitDataInput))
        {
            return false;
        }

        // Adding to both lists together keeps them index-aligned.
        panel.selectInputLists.Add(panel.currentUnitDataInput);
        panel.selectOutputLists.Add(panel.currentUnitDataOutput);

        // Shows the stored unit and, through Refresh, calls panel.MarkOn.
        Refresh(panel.currentUnitDataInput, panel.currentUnitDataOutput);
        return true;
    }
}
