/*
 * Shows a hover panel with one button for each unfinished event in the current wanted's event
 * group, ordered by days. Show hides the panel again if there is no current wanted, no event
 * group, or no unfinished events. Otherwise it hides the existing buttons, gets one per event
 * through CreateResourcesByLowUse, fills it with that event's data and tag sprite, and turns off
 * its navigation.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class VacationBannerHoverPanel : BasePanel
{
    public GridLayoutGroup group;

    public List<VacationButtonPanel> list = new List<VacationButtonPanel>();


    /// <summary>
    /// Cleared and refilled on each Show.
    /// </summary>
    List<EventGroupItem> eventGroupItems = new List<EventGroupItem>();

    protected override void Awake()
    {
        base.Awake();
        var canvas = GetComponent<Canvas>();
        canvas.sortingLayerName = "UI";
        // Order 20 on the UI sorting layer draws this canvas above that layer's lower-ordered
        // canvases.
        canvas.sortingOrder = 20;
    }

    public override void Show()
    {
        base.Show();
        var currentWanted = WantedManager.Instance().wantedProcess.currentWanted;
        if (currentWanted == null)
        {
            // base.Show already ran, so this undoes it.
            Hide();
            return;
        }

        if (currentWanted.eventGroup == null)
        {
            Hide();
            return;
        }

        eventGroupItems.Clear();
        foreach (var eventGroup in currentWanted.eventGroup.events)
        {
            if (eventGroup.finished)
                continue;
            eventGroupItems.Add(eventGroup);
        }

        if (eventGroupItems.Count == 0)
        {
            Hide();
            return;
        }

        // For example, days 5, 2 and 9 become 2, 5 and 9.
        eventGroupItems.Sort((p1, p2) => { return p1.days.CompareTo(p2.days); });

        // Keeps buttons left over from an earlier, longer list from staying visible.
        foreach (var ui in list)
        {
            ui.gameObject.SetActive(false);
        }

        foreach (var eventGroup in eventGroupItems)
        {
            var vacationButton = list.CreateResourcesByLowUse<VacationButtonPanel>(group.transform,
                FilePath.vacationButtonPanel);
            var data = DataEncounterEventsManager.Instance()
                .GetDataByID(eventGroup.id);
            vacationButton.Init(eventGroup, data);
            vacationButton.RefreshTag(EncounterEvent.GetSpriteByTag((EncounterEventTag)eventGroup.showID));
            // Navigation is a struct, so it is copied, changed and assigned back.
            var buttonNavigation = vacationButton.buttonExtension.navigation;
            buttonNavigation.mode = Navigation.Mode.None;
            vacationButton.buttonExtension.navigation = buttonNavigation;
        }

        // Rebuilds the grid now, so its size fits the new buttons in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(group.GetComponent<RectTransform>());
    }
}
