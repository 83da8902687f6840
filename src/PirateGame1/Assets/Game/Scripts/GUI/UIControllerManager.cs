/*
 * Keeps gamepad and keyboard focus on a usable UI control. Init hooks the input system's
 * action-change event to record the last action, control and device, to show or hide the cursor by
 * device, and to run OnUpdate on gamepad navigation; it also registers Update as a late-update
 * listener and reloads saved binding overrides. Nearly every selection request ends in
 * ReselectSelectable, which turns down unsuitable requests and records the target in the selecteds
 * history. When focus is lost, ReSelect and TrySelectLastTarget walk that history from newest to
 * oldest, then fall back to registered or open panels. The game-specific helpers pick a preferred
 * ship unit, cell or slot and pass it to ReselectSelectable, sometimes a frame later through a
 * coroutine started on MonoManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.UI;

public class UIControllerManager : Singleton<UIControllerManager>
{
    /// <summary>
    /// Panels with autoSelect that registered through SignInSelectableBasePanel; ReSelect scans
    /// them from the last registered back to the first when the history yields nothing.
    /// </summary>
    public List<BasePanel> basePanels = new List<BasePanel>();
    /// <summary>
    /// Selection history with the newest entry last; SelectedList moves a re-selected object to the
    /// end, so the reverse loops in ReSelect and TrySelectLastTargetIgnoreCurrent try the most
    /// recent object first.
    /// </summary>
    public List<GameObject> selecteds = new List<GameObject>();
    /// <summary>
    /// Object most recently selected here or seen as selected in OnUpdate; OnUpdate compares the
    /// current selection with it to tell a new selection from one that has gone stale.
    /// </summary>
    private GameObject last;

    public bool
        loadPanelOver;

    /// <summary>
    /// Set in OnUpdate: true when the last device is neither a Mouse nor a Touchscreen, and
    /// OnUpdate continues only when it is true.
    /// </summary>
    private bool noMouse;
    /// <summary>
    /// Action name that makes the Init handler call OnUpdate for gamepad input; navString is the
    /// separate name that CheckNav compares against.
    /// </summary>
    private string nav = "NavButton";

    /// <summary>
    /// Panel waiting for its first selection; while it is set, TrySelectLastTarget does nothing,
    /// and OnUpdate passes it to SignInSelectableBasePanel once it is active in the hierarchy.
    /// </summary>
    public BasePanel selectingPanel;
    private string navString = "Navigate";
    private string unitClickString = "UnitClick";
    /// <summary>
    /// Seconds counted in TrySelectLastTarget while nothing is selected; it is reset to zero when a
    /// selection exists or a restore from the history succeeds.
    /// </summary>
    private float delay;

    /// <summary>
    /// Updated on each performed action; most selection methods below return early unless this is a
    /// Gamepad.
    /// </summary>
    public InputDevice lastDevice;
    public InputControl lastControl;
    public InputAction lastAction;

    public void Init()
    {
        // Only ActionPerformed changes are handled, and for them obj is cast to the InputAction
        // that fired.
        InputSystem.onActionChange += (obj, change) =>
        {
            if (change == InputActionChange.ActionPerformed)
            {
                lastAction = (InputAction)obj;
                lastControl = lastAction.activeControl;
                lastDevice = lastControl.device;
                if (lastControl == null) return;
                // Gamepad input hides the system cursor and input from any other device shows it,
                // so the cursor follows whichever device was used last.
                if (lastControl.device is Gamepad)
                {
                    if (lastAction.name == nav)
                        OnUpdate();

                    Cursor.visible = false;
                }
                else
                {
                    Cursor.visible = true;
                }
            }
        };
        // Update is driven by MonoManager's late-update listeners, so TrySelectLastTarget runs
        // only after Init has been called.
        Singleton<MonoManager>.Instance().AddLateUpdateListener(Update);

        // Binding overrides saved as JSON under the "rebinds" key are applied to UIManager's input
        // actions; a missing or empty value leaves the default bindings.
        var rebinds = PlayerPrefs.GetString("rebinds");
        if (!string.IsNullOrEmpty(rebinds))
        {
            Singleton<UIManager>.Instance().input.actions
                .LoadBindingOverridesFromJson(rebinds);
        }
    }

    /// <summary>
    /// The one-frame wait lets objects enabled in the current frame finish setting up before
    /// selection is tried.
    /// </summary>
    public IEnumerator ReselectSelectableNextFrame(GameObject target)
    {
        yield return StaticTool.WaitForFrame(1);
        ReselectSelectable(target);
    }

    public IEnumerator ReselectSelectableNextFrame(Selectable target)
    {
        yield return StaticTool.WaitForFrame(1);
        ReselectSelectable(target);
    }

    /// <summary>
    /// Waits two frames instead of one before selecting.
    /// </summary>
    public IEnumerator ReselectSelectableNextNextFrame(Selectable target)
    {
        yield return StaticTool.WaitForFrame(2);
        ReselectSelectable(target);
    }

    /// <summary>
    /// Uses the first Selectable on target or its children; returns false when there is none.
    /// </summary>
    public bool ReselectSelectable(GameObject target)
    {
        if (target == null) return false;
        var result = target.GetComponentInChildren<Selectable>();
        return result != null && ReselectSelectable(result);
    }

    public IEnumerator ReselectSelectableTargetNextFrame(Selectable target)
    {
        yield return StaticTool.WaitForFrame(1);
        ReselectSelectable(target);
    }

    /// <summary>
    /// Returns true only when target ends up selected. Example: a target that is already selected
    /// returns false with no side effects, while a non-interactable target that passes the earlier
    /// checks still deselects the current object and enters the history before false is returned.
    /// </summary>
    public bool ReselectSelectable(Selectable target)
    {
        if (target == null) return false;
        if (!(lastDevice is Gamepad)) return false;
        if (EventSystem.current.alreadySelecting) return false;
        if (EventSystem.current.currentSelectedGameObject == target.gameObject) return false;
        // While any BlockPanel is active, target must pass CheckFahter against at least one of
        // their selfLayer transforms, or it is not selected.
        if (BlockPanel.current.Count > 0)
        {
            var inSide = false;
            foreach (var item in BlockPanel.current)
                if (Utils.UtilsClass.CheckFahter(target.transform, item.selfLayer.transform))
                {
                    inSide = true;
                    break;
                }

            if (!inSide) return false;
        }

        // The previous selection gets OnDeselect and is cleared before target is recorded and
        // selected.
        DeselectCurrent();
        SelectedList(target.gameObject);
        if (target.IsInteractable())
        {
            // last is set to the new target so that OnUpdate treats it as already recorded and
            // does not add it to the history again.
            last = target.gameObject;
            EventSystem.current.SetSelectedGameObject(target.gameObject);
            target.OnSelect(null);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Behaves like ReselectSelectable but accepts any device, and uses CheckCurrent, so it also
    /// returns false when the current selection passes CheckFahter against target.
    /// </summary>
    public bool ReselectSelectablAnyController(Selectable target)
    {
        if (target == null) return false;
        if (EventSystem.current.alreadySelecting) return false;

        if (CheckCurrent(target.gameObject)) return false;
        if (BlockPanel.current.Count > 0)
        {
            var inSide = false;
            foreach (var item in BlockPanel.current)
                if (Utils.UtilsClass.CheckFahter(target.transform, item.selfLayer.transform))
                {
                    inSide = true;
                    break;
                }

            if (!inSide) return false;
        }

        DeselectCurrent();
        SelectedList(target.gameObject);
        if (target.IsInteractable())
        {
            last = target.gameObject;
            EventSystem.current.SetSelectedGameObject(target.gameObject);
            target.OnSelect(null);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Marks an autoSelect panel as waiting for selection; SignInSelectableBasePanel or OnUpdate
    /// acts on the mark later.
    /// </summary>
    public void CheckAutoSelectable(BasePanel basePanel)
    {
        if (!basePanel.autoSelect) return;
        selectingPanel = basePanel;
    }

    /// <summary>
    /// Registers the panel once, then, if it is the waiting panel and the last device is a Gamepad,
    /// schedules its first navigable interactable child for selection next frame and clears the
    /// waiting mark.
    /// </summary>
    public void SignInSelectableBasePanel(BasePanel basePanel)
    {
        if (!basePanel.autoSelect) return;
        if (!basePanels.Contains(basePanel))
        {
            basePanels.Add(basePanel);
        }

        if (selectingPanel != basePanel) return;

        var temp = basePanel.GetComponentsInChildren<Selectable>().ToList();
        if (temp.Count > 0 && lastDevice is Gamepad)
            for (var i = 0; i < temp.Count; i++)
                if (temp[i].navigation.mode != Navigation.Mode.None
                    && temp[i].IsInteractable())
                {
                    DeselectCurrent();
                    Singleton<MonoManager>.Instance().StartCoroutine(ReselectSelectableNextFrame(temp[i]));
                    selectingPanel = null;
                    return;
                }
        // When no child was chosen, the waiting mark is kept only while a BlockPanel is active, so
        // OnUpdate can retry later.
        if (BlockPanel.current.Count == 0)
        {
            selectingPanel = null;
        }
    }

    public void SignOutSelectableBasePanel(BasePanel basePanel)
    {
        basePanels.Remove(basePanel);
    }

    /// <summary>
    /// Logs an error and returns when there is no EventSystem; does nothing while a selection is in
    /// progress, and clears the selection only when the selected object has a Selectable.
    /// </summary>
    public void DeselectCurrent()
    {
        if (EventSystem.current == null)
        {
            Debug.LogError("EventSystem is null");
            return;
        }

        if (EventSystem.current.currentSelectedGameObject == null) return;
        if (EventSystem.current.alreadySelecting) return;
        var c = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>();
        if (c != null)
        {
            c.OnDeselect(null);
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    public IEnumerator DeselectCurrentNextFrame()
    {
        yield return StaticTool.WaitForFrame(1);
        DeselectCurrent();
    }

    /// <summary>
    /// True when the last performed action's name equals navString.
    /// </summary>
    public bool CheckNav()
    {
        if (lastAction.name == navString)
            return true;

        return false;
    }

    /// <summary>
    /// Moves target to the end of the history. Example: with [A, B, C], SelectedList(A) gives [B,
    /// C, A]; if A is tagged with unitClickString it is removed and not re-added, giving [B, C].
    /// </summary>
    public void SelectedList(GameObject target)
    {
        if (selecteds.Contains(target))
        {
            selecteds.Remove(target);
        }

        if (target.tag == unitClickString) return;

        selecteds.Add(target);
    }

    /// <summary>
    /// Called from the Init handler on gamepad navigation; returns at once while
    /// GameMasterManager.GUIOpen is true.
    /// </summary>
    private void OnUpdate()
    {
        if (GameMasterManager.GUIOpen)
        {
            return;
        }

        if (lastDevice is Mouse || lastDevice is Touchscreen)
        {
            noMouse = false;
        }
        else
        {
            noMouse = true;
        }

        if (!noMouse) return;

        // A waiting autoSelect panel that is active takes priority and ends this call; a waiting
        // panel without autoSelect is logged and cleared.
        if (selectingPanel != null)
        {
            if (!selectingPanel.autoSelect)
            {
                Debug.LogError("AutoSelect Error");
                selectingPanel = null;
            }

            else if (selectingPanel.gameObject.activeInHierarchy)
            {
                SignInSelectableBasePanel(selectingPanel);
                selectingPanel = null;
                return;
            }
        }

        // A newly selected object joins the history; if the same object is still selected but is
        // inactive or no longer interactable, it is deselected and the method returns.
        if (EventSystem.current.currentSelectedGameObject != null)
            if (EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>() != null)
            {
                var temp = EventSystem.current.currentSelectedGameObject;

                if (temp != last)
                {
                    SelectedList(temp);
                    last = temp;
                }
                else
                {
                    if (!temp.activeInHierarchy ||
                        !temp.GetComponent<Selectable>().IsInteractable())
                    {
                        var c = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>();
                        c.OnDeselect(null);
                        EventSystem.current.SetSelectedGameObject(null);
                        return;
                    }
                }
            }

        // With nothing selected, a restore through ReSelect is scheduled for the next frame when
        // the last device is a present Gamepad or Keyboard.
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            if (Gamepad.current != null && lastDevice is Gamepad)
            {
                Singleton<MonoManager>.Instance().StartCoroutine(ReSelectNextFrame());
                return;
            }

            if (Keyboard.current != null && lastDevice is Keyboard) Singleton<MonoManager>.Instance().StartCoroutine(ReSelectNextFrame());
        }
    }

    public IEnumerator ReSelectNextFrame()
    {
        yield return StaticTool.WaitForFrame(1);

        ReSelect();
    }

    /// <summary>
    /// Tries, in order: history newest first, registered autoSelect panels, ship units while the
    /// refit controller's CanvasGroup is interactable and not moving, then every active panel in
    /// UIManager.panelDic. It stops at the first successful ReselectSelectable.
    /// </summary>
    public void ReSelect()
    {
        // Both lists are passed through RemoveNull before scanning.
        Utils.UtilsClass.RemoveNull(selecteds);
        Utils.UtilsClass.RemoveNull(basePanels);
        for (var i = selecteds.Count - 1; i >= 0; i--)
        {
            if (selecteds[i] == null) continue;
            if (selecteds[i].gameObject.activeInHierarchy
                && selecteds[i].GetComponent<Selectable>().IsInteractable())
                if (ReselectSelectable(selecteds[i].GetComponent<Selectable>()))
                    return;
        }

        for (var i = basePanels.Count - 1; i >= 0; i--)
        {
            if (basePanels[i] == null) continue;
            if (!basePanels[i].gameObject.activeInHierarchy) continue;
            if (!basePanels[i].autoSelect) continue;
            var temp = basePanels[i].GetComponentsInChildren<Selectable>();
            for (var j = 0; j < temp.Length; j++)
                if (temp[j].navigation.mode != Navigation.Mode.None
                    && temp[j].IsInteractable())
                {
                    if (ReselectSelectable(
                        temp[j].GetComponent<Selectable>()))
                        return;
                }
        }

        if (ShipRefitController.shipRefitController != null)
            if (ShipRefitController.shipRefitController.GetComponent<CanvasGroup>().interactable)
                if (!ShipRefitController.moving)
                    foreach (var item in ShipRefitController.shipRefitController.shipUnitControllers)
                    {
                        if (item == null) continue;
                        if (ReselectSelectable(item.shipUnitVisual.buttonExtension)) return;                        
                    }

        foreach (var item in Singleton<UIManager>.Instance().panelDic)
        {
            if (item.Value == null) continue;
            if (!item.Value.gameObject.activeInHierarchy) continue;
            var temp = item.Value.GetComponentsInChildren<Selectable>();
            for (var i = 0; i < temp.Length; i++)
                if (temp[i].navigation.mode != Navigation.Mode.None
                    && temp[i].IsInteractable())
                    if (ReselectSelectable(temp[i].GetComponent<Selectable>()))
                        return;
        }
    }

    /// <summary>
    /// History scan limited to active objects that carry a Button; returns true when one of them is
    /// selected.
    /// </summary>
    public bool TrySelectLastTargetIgnoreCurrent()
    {
        Utils.UtilsClass.RemoveNull(selecteds);
        Utils.UtilsClass.RemoveNull(basePanels);
        for (var i = selecteds.Count - 1; i >= 0; i--)
        {
            if (selecteds[i] == null) continue;
            if (selecteds[i].gameObject.activeInHierarchy)
            {
                Button button = selecteds[i].GetComponent<Button>();
                if (button == null) continue;
                if (button.IsInteractable() && ReselectSelectable(selecteds[i].GetComponent<Button>()))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when target is the current selection or passes CheckFahter against it; false when
    /// nothing is selected.
    /// </summary>
    public bool CheckCurrent(GameObject target)
    {
        if (EventSystem.current.currentSelectedGameObject == null) return false;
        if (EventSystem.current.currentSelectedGameObject == target) return true;
        if (Utils.UtilsClass.CheckFahter(target.transform, EventSystem.current.currentSelectedGameObject.transform)) return true;
        return false;
    }

    private void Update()
    {
        TrySelectLastTarget();
    }

    /// <summary>
    /// 自动选取上一个按钮。
    /// </summary>
    public void TrySelectLastTarget()
    {
        // Runs every late update but acts only for a present gamepad, with no waiting panel and
        // nothing active selected.
        if (Gamepad.current == null) return;
        if (!(lastDevice is Gamepad)) return;
        if (selectingPanel != null) return;
        if (EventSystem.current.currentSelectedGameObject != null
            && EventSystem.current.currentSelectedGameObject.activeInHierarchy)
        {
            delay = 0;
            return;
        }

        // During battle, restore waits until the turn status is PlayerTurn.
        if (Singleton<BattleManager>.Instance().inBattle && Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn) return;
        // Example: with nothing selected, delay grows each frame until it passes 0.5 seconds; from
        // then the history restore is tried every frame until one succeeds and resets delay.
        if (delay > 0.5f)
        {
            if (TrySelectLastTargetIgnoreCurrent())
            {
                delay = 0f;
                return;
            }
        }
        else
        {
            delay += Time.deltaTime;
        }
    }

    public IEnumerator SelectShipCellOrShipUnitNextFrame(int selectedEquiptLimit)
    {
        yield return StaticTool.WaitForFrame(1);
        SelectShipCellOrShipUnit(selectedEquiptLimit);
    }

    /// <summary>
    /// First offers ChangeUnitPanel or SelectUnitPanel slots. Otherwise, when shipLoadLimit minus
    /// GetShipUnitsEquiptLimits() is at least selectedEquiptLimit, selects the first ship cell
    /// without a ShipUnitController; example: limit 10, used 7, request 3 gives 3 ≥ 3, so a free
    /// cell. If no free cell is found, it selects the first non-null unit.
    /// </summary>
    public void SelectShipCellOrShipUnit(int selectedEquiptLimit)
    {
        if (!(lastDevice is Gamepad)) return;
        if (SelectBaseHandleUnitPanel()) return;
        if (ShipRefitController.shipRefitController.shipData.shipLoadLimit - ShipRefitController.shipRefitController
            .shipData.GetShipUnitsEquiptLimits() >= selectedEquiptLimit)
        {
            var temp = ShipRefitController.shipRefitController.GetShipCellObj();
            foreach (var item in temp)
                if (item.GetComponent<ShipUnitController>() == null)
                {
                    ReselectSelectable(item.GetComponentInChildren<ButtonExtension>());
                    return;
                }
        }

        foreach (var item in ShipRefitController.shipRefitController.shipUnitControllers)
            if (item != null)
            {
                ReselectSelectable(item.shipUnitVisual.buttonExtension);
                return;
            }
    }

    /// <summary>
    /// Order of preference: PowerController.lastLoad when it is still on the player ship, active
    /// and passes CheckLoadable, then the unit at shipCenter, then active units passing
    /// CheckLoadableEqualColor, then any active unit passing CheckLoadable.
    /// </summary>
    public void SelectShipUnitLoadable(EnergyData energyData)
    {
        if (!(lastDevice is Gamepad)) return;
        var target = PowerController.lastLoad;
        if (target != null && Singleton<BattleManager>.Instance().playerShip.shipUnitControllers.Contains(target) &&
            target.shipUnitActive && target.CheckLoadable(energyData.powerColor))
            if (ReselectSelectable(target.shipUnitVisual.buttonExtension))
                return;
        var centerCoord = Singleton<BattleManager>.Instance().playerShip.shipData.shipCenter;
        foreach (var item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
        {
            if (item.coor == centerCoord)
            {
                if (ReselectSelectable(item.shipUnitVisual.buttonExtension))
                    return;
            }
        }

        foreach (var item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
            if (item.shipUnitActive && item.CheckLoadableEqualColor(energyData.powerColor))
                if (ReselectSelectable(item.shipUnitVisual.buttonExtension))
                    return;

        foreach (var item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
            if (item.shipUnitActive && item.CheckLoadable(energyData.powerColor))
            {
                ReselectSelectable(item.shipUnitVisual.buttonExtension);
                return;
            }
    }

    /// <summary>
    /// Prefers the unit at coordinate (1, 1), else the first non-null unit, and selects it one
    /// frame later.
    /// </summary>
    public void SelectShipUnitNextFrame(List<ShipUnitController> shipUnitControllers)
    {
        if (!(lastDevice is Gamepad)) return;
        foreach (var item in shipUnitControllers)
            if (item.coor == Vector2Int.one)
            {
                Singleton<MonoManager>.Instance().StartCoroutine(ReselectSelectableNextFrame(item.shipUnitVisual.buttonExtension));
                return;
            }

        foreach (var item in shipUnitControllers)
            if (item != null)
            {
                Singleton<MonoManager>.Instance().StartCoroutine(ReselectSelectableNextFrame(item.shipUnitVisual.buttonExtension));
                return;
            }
    }

    /// <summary>
    /// Same preference as SelectShipUnitNextFrame, but selects immediately.
    /// </summary>
    public void SelectShipUnit(List<ShipUnitController> shipUnitControllers)
    {
        if (!(lastDevice is Gamepad)) return;
        foreach (var item in shipUnitControllers)
            if (item.coor == Vector2Int.one)
            {
                ReselectSelectable(item.shipUnitVisual.buttonExtension);
                return;
            }

        foreach (var item in shipUnitControllers)
            if (item != null)
            {
                ReselectSelectable(item.shipUnitVisual.buttonExtension);
                return;
            }
    }

    /// <summary>
    /// Uses the player ship's units; without a unit at (1, 1), the first unit in the list is tried.
    /// </summary>
    public void SelectShipUnitUse()
    {
        if (!(lastDevice is Gamepad)) return;
        var shipUnitControllers = Singleton<BattleManager>.Instance().playerShip.shipUnitControllers;
        foreach (var item in shipUnitControllers)
            if (item.coor == Vector2Int.one)
            {
                ReselectSelectable(item.shipUnitVisual.buttonExtension);
                return;
            }

        foreach (var item in shipUnitControllers)
        {
            ReselectSelectable(item.shipUnitVisual.buttonExtension);
            return;
        }
    }

    /// <summary>
    /// Selects the first active cell holding an itemUnit, checking cannon cells before support
    /// cells.
    /// </summary>
    public void SelectShipUnitInventory(List<ItemCell> cannonCells, List<ItemCell> supportCells)
    {
        if (!(lastDevice is Gamepad)) return;
        foreach (var item in cannonCells)
            if (item != null && item.itemUnit != null && item.gameObject.activeInHierarchy)
            {
                ReselectSelectable(item.buttonExtension);
                return;
            }

        foreach (var item in supportCells)
            if (item != null && item.itemUnit != null && item.gameObject.activeInHierarchy)
            {
                ReselectSelectable(item.buttonExtension);
                return;
            }
    }

    /// <summary>
    /// Any running preview is ended before the power controller from GetRightestHandPowerEnergyData
    /// is selected.
    /// </summary>
    public void SelectRightestEnergy()
    {
        if (!(lastDevice is Gamepad)) return;
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }

        var temp = Singleton<PowerManager>.Instance().GetRightestHandPowerEnergyData();
        if (temp != null && temp.powerController != null)
        {
            ReselectSelectable(temp.powerController.buttonExtension);
        }
    }

    /// <summary>
    /// For each of the two unit panels that is active, selects the first slot without
    /// unitDataInput, or slot 0 otherwise; returns true once a panel is handled, whatever
    /// ReselectSelectable returned.
    /// </summary>
    public bool SelectBaseHandleUnitPanel()
    {
        if (!(lastDevice is Gamepad)) return false;
        var unitPanel = Singleton<UIManager>.Instance().GetPanel<ChangeUnitPanel>(FilePath.changeUnitPanel);
        if (unitPanel != null && unitPanel.gameObject.activeInHierarchy)
        {
            foreach (var item in unitPanel.currentSlots)
                if (item.unitDataInput == null)
                {
                    ReselectSelectable(item.buttonExtension);
                    return true;
                }

            if (unitPanel.currentSlots[0] != null)
            {
                ReselectSelectable(unitPanel.currentSlots[0].buttonExtension);
                return true;
            }
        }
        var unitPanel1 = Singleton<UIManager>.Instance().GetPanel<SelectUnitPanel>(FilePath.selectUnitPanel);
        if (unitPanel1 != null && unitPanel1.gameObject.activeInHierarchy)
        {
            foreach (var item in unitPanel1.currentSlots)
                if (item.unitDataInput == null)
                {
                    ReselectSelectable(item.buttonExtension);
                    return true;
                }

            if (unitPanel1.currentSlots[0] != null)
            {
                ReselectSelectable(unitPanel1.currentSlots[0].buttonExtension);
                return true;
            }
        }

        return false;
    }
}
