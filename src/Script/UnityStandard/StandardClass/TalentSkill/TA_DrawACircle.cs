/*
 * During vacations, shows a circle around the hovered map button and highlights the unfinished
 * events within its radius. When an event starts, it takes one day off every unfinished event
 * within that radius. The circle and the panel are fetched lazily and reused, and enters records
 * the highlighted buttons so the next hover or exit can clear them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class TA_DrawACircle : TalentSkill, IVacationStart, IEventStart
{
    private GameObject circle;
    /// <summary>
    /// Base radius, measured between button transform positions, before the global-value bonus is
    /// applied.
    /// </summary>
    private float distance = 1.85f;

    private VacationEventPanel vacation;
    /// <summary>
    /// The buttons highlighted by the most recent Enter.
    /// </summary>
    private List<VacationButtonPanel> enters = new List<VacationButtonPanel>();

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();

        Singleton<EventCenter>.Instance().AddEventListener<VacationButtonPanel>(EventName.vacationButtonEnter, Enter);
        Singleton<EventCenter>.Instance().AddEventListener<VacationButtonPanel>(EventName.vacationButtonExit, Exit);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener<VacationButtonPanel>(EventName.vacationButtonEnter, Enter);
        Singleton<EventCenter>.Instance().RemoveEventListener<VacationButtonPanel>(EventName.vacationButtonExit, Exit);

        // Clearing the panel reference makes InitCircle look it up again next time.
        vacation = null;
        GameObject.Destroy(circle);
    }

    public void OnVacationStart()
    {
        InitCircle();
    }

    private void InitCircle()
    {
        if (vacation == null)
        {
            vacation = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
        }
        if (circle == null)
        {
            // Fetched only once; later calls reuse it.
            circle = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectTalent+ "UI_TA_VacationCircle");
           
        }
        // With no circle, Enter and Exit also return early.
        if (circle == null) return;
        circle.transform.SetParent(vacation.baseContent.transform);
        circle.gameObject.SetActive(false);
        RefreshCircle();
    }

    public void RefreshCircle()
    {
        if (circle != null)
        {
            // Example: a global value of 0 gives radius 1.85 and scale 370; a value of 50 gives
            // radius 2.775 and scale 555.
            circle.transform.localScale = GetDistance() * 200 * Vector3.one;
        }
    }

    public float GetDistance()
    {
        // The global value acts as a percentage bonus on the base radius.
        float rate = GetTalentGlobalValue(dataTalent.ID) / 100.0f;
        return distance * (rate + 1);
    }

    private void Enter(VacationButtonPanel vacationButtonPanel)
    {
        InitCircle();
        if (circle == null)
        {
            return;
        }
        circle.transform.position = vacationButtonPanel.transform.position;
        circle.gameObject.SetActive(true);
        if (vacation == null) return;
        // Clears the highlights from the previous hover before building the new set.
        foreach (var item in enters)
        {
            item.OtherPointExit();
        }
        enters.Clear();
        foreach (var item in vacation.vacationMapPanel.buttons)
        {
            if (item == vacationButtonPanel) continue;
            if (item.eventGroupItem == null) continue;
            if (item.eventGroupItem.finished) continue;
            // Uses the same radius as the circle, measured from the hovered button.
            if (Vector3.Distance(item.transform.position, vacationButtonPanel.transform.position) > GetDistance()) continue;
            enters.Add(item);
            item.OtherPointEnter();
        }
    }

    private void Exit(VacationButtonPanel vacationButtonPanel)
    {
        if (circle == null)
        {
            return;
        }
        circle.gameObject.SetActive(false);
        foreach (var item in enters)
        {
            item.OtherPointExit();
        }
        enters.Clear();
    }

    public void OnEventStart(EventGroupItem eventGroupItem)
    {
        if (vacation == null) return;
        VacationButtonPanel target = null;
        // Finds the button that shows the started event; without one, nothing changes.
        foreach (var item in vacation.vacationMapPanel.buttons)
        {
            if (item.eventGroupItem == eventGroupItem)
            {
                target = item;
                break;
            }
        }

        if (target == null) return;
        foreach (var item in vacation.vacationMapPanel.buttons)
        {
            if (item == target) continue;
            if (item.eventGroupItem == null) continue;
            if (item.eventGroupItem.finished) continue;
            if (Vector3.Distance(item.transform.position, target.transform.position) > GetDistance()) continue;

            // The started event's own button is skipped, so only its neighbours lose a day.
            item.eventGroupItem.OffsetDays(-1);
            item.RefreshDays();
        }
    }
}
