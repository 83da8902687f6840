/*
 * Runs the vacation step between wanted searches. It adds or restores the day budget kept on
 * WantedManager's wanted process, hands the event group to VacationMapPanel for layout, and keeps
 * the days title in step with the day and coin events while shown. Init is called first; Show
 * subscribes the listeners and Hide removes them, and Refresh rebuilds the map for a rerolled
 * group. Continue and DaysSpend both write currentDays, and the static onVacation flag tells other
 * code whether a vacation is open. Leaving goes on to either the phase change panel or the next
 * wanted search.
 */
using System;
using System.Collections.Generic;
using static Define;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// 度假事件显示面板
/// </summary>
public class VacationEventPanel : BasePanel
{
    public VacationMapPanel vacationMapPanel;
    public ImageEffect      continueEffect;
    public Button           refreshButton;

    /// <summary>
    /// Static, so one value is shared by every instance; Init and Refresh set it, and ClearData and
    /// Continue clear it.
    /// </summary>
    public static bool onVacation = false;

    public UIAAHideController hideController;
    
    /// <summary>
    /// Kept from Init so that Show can close the panel at once when the group holds no events.
    /// </summary>
    private EventGroup eventGroup;
    
    /// <summary>
    /// 第一次初始化面板
    /// </summary>
    /// <param name="eventGroup"></param>
    /// <param name="setDays"></param>
    public void Init(EventGroup eventGroup, int setDays, bool fistSet)
    {
        this.eventGroup              = eventGroup;

        // Drops end-check callbacks left from an earlier vacation; OnClick clears and fills the
        // list again before reading it.
        endCheck.Clear();
        
        //防止查询无数据
        if (fistSet)
        {
            if (eventGroup.events.Count == 0)
            {
                HideImmediately();
                
                if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.IsCurrentEndOfBigPhases())
                {
                    Singleton<UIManager>.Instance().ShowPanel<WantedProcessChangePanel>(FilePath.wantedProcessChangePanel);
                }
                else
                {
                    Singleton<WantedManager>.Instance().SearchWanted();
                }
                
                return;
            }
            
            // Example: with 5 current days, setDays 3 and vacationDaysExtra 1, currentDays becomes
            // 9.
            Singleton<WantedManager>.Instance().wantedProcess.currentDays += setDays + Define.defineValue.vacationDaysExtra;
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.currentDays = setDays;
        }
        
        // The title lookup is lazy and shared with RefreshDays, so whichever runs first finds the
        // text.
        if(title == null)
        {
            title = GetController<TMPro.TextMeshProUGUI>("DaysText");
        }
        
        vacationMapPanel.Init(infos,eventGroup, fistSet);
        
        //非第一次初始化时手动刷新days
        if (!fistSet)
        {
            // A restored vacation fills the days title here from the value just written.
            RefreshDays();
        }
        else
        {
            //存档
            Singleton<EventCenter>.Instance().EventTrigger(EventName.startVacation);
            Singleton<SaveManager>.Instance().Save();
        }
        
        onVacation = true;
        RefreshRefreshButton();
    }

    /// <summary>
    /// Rebuilds the map for a rerolled group. Unlike Init, it leaves currentDays untouched and
    /// always saves afterwards, so the new group is stored.
    /// </summary>
    public void Refresh(EventGroup eventGroup)
    {
        RefreshRefreshButton();
        vacationMapPanel.Refresh(infos,eventGroup);
        onVacation = true;
        RefreshDays();
        //存档
        Singleton<SaveManager>.Instance().Save();
    }

    public override void ClearData()
    {
        base.ClearData();
        onVacation = false;
    }

    /// <summary>
    /// Hide removes each listener added here, so the two calls must stay paired.
    /// </summary>
    public override void Show()
    {
        //防止查询无数据
        if (eventGroup.events.Count == 0)
        {
            HideImmediately();
            return;
        }
        
        base.Show();

        RefreshDays();
        
        Singleton<EventCenter>.Instance().AddEventListener(EventName.daysSpend, RefreshDays);
        // Hide checks the same rate before removing these two listeners. The rate has to read the
        // same at both points for the add and the remove to match.
        if (defineValue.vacationCoinToDaysRate != 0)
        {
            Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.addCoin, RefreshDays);
            Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.costCoin, RefreshDays);
        }

        RefreshRefreshButton();
        
        Singleton<EventCenter>.Instance().EventTrigger(EventName.vacationShow);
    }

    /// <summary>
    /// The button is visible only while vacationRefresh is true. The RefreshButton click sets it
    /// false, so after one reroll the button stays hidden until that flag is set true again.
    /// </summary>
    public void RefreshRefreshButton()
    {
        if (defineValue.vacationRefresh)
        {
            refreshButton.gameObject.SetActive(true);
        }
        else
        {
            refreshButton.gameObject.SetActive(false);
        }
    }
    
    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.daysSpend, RefreshDays);
        
        if (defineValue.vacationCoinToDaysRate != 0)
        {
            Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.addCoin, RefreshDays);
            Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.costCoin, RefreshDays);
        }
        
        hideController.Hide();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.vacationHide);
    }
    
    /// <summary>
    /// Adapter with the int signature that the coin events need; the coin amount is ignored.
    /// </summary>
    private void RefreshDays(int add)
    {
        RefreshDays();
    }
    
    /// <summary>
    /// Days show in the normal colour only when there is at least one day and enough for the
    /// cheapest unfinished event. Otherwise the zero colour is used and continueEffect is switched
    /// on. Example: 2 days with the cheapest event at 3 gives the zero colour and the effect. With
    /// no unfinished event the lowest cost is 100, so any count under 100 does the same.
    /// </summary>
    public void RefreshDays()
    {
        if (title == null)
        {
            title = GetController<TMPro.TextMeshProUGUI>("DaysText");
        }
        
        if (Singleton<WantedManager>.Instance().wantedProcess.currentDays > 0 && Singleton<WantedManager>.Instance().wantedProcess.currentDays >= GetEventsLowestDays())
        {
            title.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("VacationEventPanel/Title", null),
                RareColor.GetColorForm(RareColor.DaysTitleColorString) + Singleton<WantedManager>.Instance().wantedProcess.currentDays + RareColor.colorForm_3);
            continueEffect.enabled = false;
        }
        else
        {
            title.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("VacationEventPanel/Title", null),
                RareColor.GetColorForm(RareColor.DaysTitleZeroColorString) +Singleton<WantedManager>.Instance().wantedProcess.currentDays + RareColor.colorForm_3);
            continueEffect.enabled = true;
        }

        if (vacationMapPanel != null)
        {
            // Only unfinished buttons in showButtons redraw their day costs.
            foreach (var button in vacationMapPanel.showButtons)
            {
                if (button.eventGroupItem != null && !button.eventGroupItem.finished)
                {
                    button.RefreshDays();
                }
            }
        }
    }

    /// <summary>
    /// Scans the full buttons pool, not only showButtons, for unfinished items and returns the
    /// smallest GetDataDays value. The value 100 comes back when no button qualifies.
    /// </summary>
    public int GetEventsLowestDays()
    {
        int lowestDays = 100;   //比满级还高的数值
        foreach (var button in vacationMapPanel.buttons)
        {
            if (button.eventGroupItem != null && !button.eventGroupItem.finished)
            {
                int thisDays = VacationButtonPanel.GetDataDays(button.eventGroupItem);
                if (thisDays < lowestDays)
                {
                    lowestDays = thisDays;
                }
            }
        }

        return lowestDays;
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "Continue")
        {
            //天数判断
            int dataDays = Singleton<WantedManager>.Instance().wantedProcess.currentDays;
            foreach (var item in vacationMapPanel.buttons)
            {
                // First gate: if any active button costs no more days than remain, the player is
                // asked to confirm leaving with days unused. In that case the end checks below are
                // not consulted.
                if (item.gameObject.activeInHierarchy && item.eventGroupItem !=null && VacationButtonPanel.GetDataDays(item.eventGroupItem) <= dataDays)
                {
                    Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel)  => 
                    {
                        panel.Init(Lean.Localization.LeanLocalization.GetTranslationText
                                        ("VacationEventPanel/StillHaveDays", null)
                                    , () => {
                                        Continue();
                                    }, true, null, true);
                    });
                    
                    return;
                }
            }
            
            endCheck.Clear();
            //检查是否还有
            Singleton<EventCenter>.Instance().EventTrigger(EventName.endVacationCheck, endCheck);

            if (endCheck.Count > 0)
            {
                // Callbacks run in the order they were added. Only the first non-null key is
                // shown, and Continue runs from that panel's confirm callback.
                for (int i = 0; i < endCheck.Count; i++)
                {
                    var result = endCheck[i]();
                    if (result != null)
                    {
                        string untranslatedText = result;
                        Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
                        {
                            panel.Init(Lean.Localization.LeanLocalization.GetTranslationText
                                            (untranslatedText, null)
                                        , () =>
                                        {
                                            Continue();
                                        }, true, null,false);
                        });
                        
                        return;
                    }
                }
            }
            
            //正常结束
            Continue();
        }
        else if (btnName == "RefreshButton")
        {
            // Rolls a new group for the current wanted's eventGroupPhase and stores it on
            // currentWanted, so the save in Refresh holds the rerolled events.
            var eventGroup = Singleton<WantedManager>.Instance().RandomEvents(Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroupPhase);
            //赋值
            Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroup = eventGroup;
            defineValue.vacationRefresh                                                = false;
            Refresh(eventGroup);
        }
    }

    private void Continue()
    {
        // Hide runs first, so the day and coin listeners are gone before the days are changed
        // below.
        Hide();
        onVacation = false;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.endVacation);

        //未购买藏好
        if (!defineValue.vacationDaysSave)
        {
            Singleton<WantedManager>.Instance().wantedProcess.currentDays = 0;
        }
        
        Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "Wanted", 0, null,6f);
        
        // The same branch as the empty-group path in Init.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.IsCurrentEndOfBigPhases())
        {
            Singleton<UIManager>.Instance().ShowPanel<WantedProcessChangePanel>(FilePath.wantedProcessChangePanel);
        }
        else
        {
            Singleton<WantedManager>.Instance().SearchWanted();
        }
    }

    /// <summary>
    /// Static, so other code can charge days; action receives true when the charge went through.
    /// When days fall short and coins can buy days, the shortfall is priced at
    /// vacationCoinToDaysRate per day. A confirm panel opens if starCoin covers the price or
    /// creditCard is set, and action(true) then runs only from its confirm callback. Example: 3
    /// days, spend 5 and rate 10 give leftDays 2 and costCoin 20; on confirm, currentDays drops to
    /// 0 and 20 coins are spent.
    /// </summary>
    public static void DaysSpend(int spend, Action<bool> action)
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.currentDays >= spend)
        {
            Singleton<WantedManager>.Instance().wantedProcess.currentDays -= spend;
            // Lets the open panel redraw its title through RefreshDays.
            Singleton<EventCenter>.Instance().EventTrigger(EventName.daysSpend);
            action(true);
        }
        else
        {
            if (defineValue.vacationCoinToDaysRate != 0)
            {
                //需要的天数
                int leftDays   = spend;
                // With zero or negative days the whole spend is bought, and the confirm callback
                // then subtracts nothing from currentDays.
                if (Singleton<WantedManager>.Instance().wantedProcess.currentDays > 0)
                {
                    leftDays = spend - Singleton<WantedManager>.Instance().wantedProcess.currentDays;
                }

                int costCoin = leftDays * defineValue.vacationCoinToDaysRate;

                if (costCoin <= Singleton<WantedManager>.Instance().wantedProcess.starCoin || defineValue.creditCard)
                {
                    Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) => 
                    {
                        panel.Init(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Talent/DayDreamer", null), costCoin, leftDays)
                                    , () =>
                                    {
                                        Singleton<WantedManager>.Instance().wantedProcess.currentDays -= (spend - leftDays);
                                        Singleton<WantedManager>.Instance().wantedProcess.CostCoin(costCoin);
                                        action(true);
                                    }, true, null, false);
                    });
                    return;
                }
                action(false);
            }
            else
            {
                action(false);
            }
        }
    }
    
    /// <summary>
    /// Tag hint objects handed to VacationMapPanel, which indexes them by tag value.
    /// </summary>
    public List<GameObject>  infos = new List<GameObject>();
    public VacationEventPanel()
    {
    }
    public Transform baseContent;
    public TMPro.TextMeshProUGUI title;
    /// <summary>
    /// Filled by endVacationCheck listeners during the Continue click; read in OnClick.
    /// </summary>
    public List<Func<string>> endCheck = new List<Func<string>>();
}
