/*
 * Map button for one encounter event group in the vacation map. It shows the day cost, coloured by
 * whether the player can afford it and whether it was reduced, and on hover widens to fit an extra
 * label taken from the matching VacationTagHover in vacationMapPanel.infos while showing the ship
 * path. Clicking spends the days through VacationEventPanel.DaysSpend and, on success, uses up one
 * occurrence of the event and starts it. OtherPointEnter and OtherPointExit let other code drive
 * the same hover look without the path or the enter and exit events.
 */
using DG.Tweening;
using Lean.Localization;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VacationButtonPanel : MonoBehaviour
{
    public EventGroupItem eventGroupItem;

    [HideInInspector] public Image starImage;

    public DataEncounterEvents data;

    public TextMeshProUGUI text;
    public TextMeshProUGUI textHover;

    public Febucci.UI.Examples.SetTextOnEnable setTextOnEnable;

    public ButtonExtension buttonExtension;

    private VacationMapPanel vacationMapPanel;

    public Image tagImage_1;
    public Image tagImage_2;
    public Image tagImage_3;

    public GameObject rareFrame_1;

    public GameObject rareFrame_2;

    public GameObject rareFrame_3;

    public float localAngle;

    public GameObject raceMark;

    /// <summary>
    /// Set while OtherPointEnter or OtherPointExit run, so OnPointEnter and OnPointExit return
    /// early if reached during those calls.
    /// </summary>
    private bool otherTrigger;

    public UIAAHideController hideController;

    private Vector2 initSize;

    private Tween tween;

    public Vector2 hover = new Vector2(128, 26);
    public float time = 0.2f;


    public RectTransform rect;

    /// <summary>
    /// Set by SetTextDays so the next Update resizes the collapsed button to the new text.
    /// </summary>
    private bool refresh;

    private void Awake()
    {
        initSize = rect.sizeDelta;
    }

    private void OnDisable()
    {
        textHover.text = "";
        setTextOnEnable.Clear();
    }

    /// <summary>
    /// Kills any running tween, draws this button above its siblings, sets the text through action,
    /// rebuilds layout so the text rects have current sizes, then tweens from the collapsed size to
    /// the width of both labels plus 20. Example: day text 80 wide and hover text 60 wide give a
    /// target width of 160.
    /// </summary>
    private void EnterAni(System.Action action)
    {
        if (tween != null)
        {
            tween.Kill();
        }

        transform.SetAsLastSibling();
        action();
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        rect.sizeDelta = initSize;
        hover = new Vector2(text.rectTransform.rect.size.x + textHover.rectTransform.rect.size.x + 20, hover.y);
        tween = rect.DOSizeDelta(hover, time).OnComplete(() =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        });
    }

    private void ExitAni(System.Action action)
    {
        if (tween != null)
        {
            tween.Kill();
        }

        action();

        tween = rect.DOSizeDelta(initSize, time).OnComplete(() =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        });
    }

    private bool initString;

    private void OnEnable()
    {
        initString = false;
        textHover.text = "";
    }

    void Update()
    {
        // While a hover label is shown, layout is rebuilt every frame so the button tracks the
        // current text sizes.
        if (!string.IsNullOrEmpty(textHover.text))
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        }

        if (refresh)
        {
            refresh = false;
            initSize = new Vector2(text.rectTransform.rect.size.x + 20, initSize.y);
            rect.sizeDelta = initSize;
        }

        // The first Update after each enable sizes the collapsed button from its day text and
        // clears the hover label.
        if (!initString)
        {
            initString = true;
            initSize = new Vector2(text.rectTransform.rect.size.x + 20, initSize.y);
            rect.sizeDelta = initSize;
            textHover.text = "";
        }
    }


    private void Start()
    {
        vacationMapPanel = GetComponentInParent<VacationMapPanel>();
        buttonExtension = GetComponentInChildren<ButtonExtension>();
        // Without a ButtonExtension, or with a non-interactable one, no hover or click handlers
        // are registered, so the button stays inert.
        if (buttonExtension == null || !buttonExtension.interactable)
        {
            return;
        }

        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);
        buttonExtension.AddOnClick(OnClick);
    }

    public void OtherPointEnter()
    {
        otherTrigger = true;
        buttonExtension.OnPointerEnter(null);
        // Unlike OnPointEnter, this neither shows the ship path nor raises the enter event, and
        // OtherEnterAniEnd does not forward the hover to the tag.
        EnterAni(OtherEnterAniEnd);

        otherTrigger = false;
    }

    public void OtherPointExit()
    {
        otherTrigger = true;
        buttonExtension.OnPointerExit(null);
        ExitAni(OtherExitAniEnd);
        otherTrigger = false;
    }

    void OnPointEnter()
    {
        if (otherTrigger)
            return;
        vacationMapPanel.vacationShipPath.ShowPath(tagImage_1.transform.position);

        EnterAni(EnterAniEnd);
        EventCenter.Instance().EventTrigger(EventName.vacationButtonEnter, this);
    }

    void OnPointExit()
    {
        if (otherTrigger)
            return;
        vacationMapPanel.vacationShipPath.HidePath();
        ExitAni(ExitAniEnd);
        EventCenter.Instance().EventTrigger(EventName.vacationButtonExit, this);
    }

    void OtherEnterAniEnd()
    {
        // infos is indexed by the group's showID; a null entry leaves the text unchanged.
        var gameObject = vacationMapPanel.infos[eventGroupItem.showID];
        if (gameObject != null)
        {
            var tag = gameObject.GetComponentInChildren<VacationTagHover>();
            SetTextDaysHover(tag.text.text);
        }
    }

    void OtherExitAniEnd()
    {
        SetTextDays(eventGroupItem);
    }

    void EnterAniEnd()
    {
        var gameObject = vacationMapPanel.infos[eventGroupItem.showID];
        if (gameObject != null)
        {
            var tag = gameObject.GetComponentInChildren<VacationTagHover>();
            tag.OtherPointEnter();
            SetTextDaysHover(tag.text.text);
        }
    }

    void ExitAniEnd()
    {
        var gameObject = vacationMapPanel.infos[eventGroupItem.showID];
        if (gameObject != null)
        {
            var tag = gameObject.GetComponentInChildren<VacationTagHover>();
            tag.OtherPointExit();
        }

        SetTextDays(eventGroupItem);
    }

    public void Init(EventGroupItem eventGroupItem, DataEncounterEvents data)
    {
        this.eventGroupItem = eventGroupItem;
        this.data = data;
        RefreshDays();
        RefreshFrame(data.Days);
    }

    /// <summary>
    /// Days 2, 3 and 4 each select one rarity frame; any other value leaves the frames as they
    /// were.
    /// </summary>
    private void RefreshFrame(int days)
    {
        switch (days)
        {
            case 2:
                rareFrame_1.SetActive(true);
                rareFrame_2.SetActive(false);
                rareFrame_3.SetActive(false);
                break;
            case 3:
                rareFrame_1.SetActive(false);
                rareFrame_2.SetActive(true);
                rareFrame_3.SetActive(false);
                break;
            case 4:
                rareFrame_1.SetActive(false);
                rareFrame_2.SetActive(false);
                rareFrame_3.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Uses the same 2/3/4 day mapping as RefreshFrame to pick which tag image shows the sprite.
    /// </summary>
    public void RefreshTag(Sprite sprite)
    {
        switch (data.Days)
        {
            case 2:
                tagImage_1.gameObject.SetActive(true);
                tagImage_2.gameObject.SetActive(false);
                tagImage_3.gameObject.SetActive(false);
                tagImage_1.sprite = sprite;
                break;
            case 3:
                tagImage_1.gameObject.SetActive(false);
                tagImage_2.gameObject.SetActive(true);
                tagImage_3.gameObject.SetActive(false);
                tagImage_2.sprite = sprite;
                break;
            case 4:
                tagImage_1.gameObject.SetActive(false);
                tagImage_2.gameObject.SetActive(false);
                tagImage_3.gameObject.SetActive(true);
                tagImage_3.sprite = sprite;
                break;
        }
    }

    private void SetTextDays(EventGroupItem eventGroupItem)
    {
        //天数配置表
        var d = GetDataDays(eventGroupItem);
        // Uses the DaysZero colour when the player has fewer current days than the cost d, the
        // DaysOff colour when reductions made d smaller than data.Days, otherwise the normal Days
        // colour. Example: Days 3, reduced cost 2 and 5 days in hand give DaysOff.
        if (WantedManager.Instance().wantedProcess.currentDays < d)
        {
            text.text = RareColor.GetColorForm(RareColor.DaysZeroColorString,
                string.Format(LeanLocalization.GetTranslationText("VacationEventPanel/EventDays"), d));
        }
        else if (d < data.Days)
        {
            text.text = RareColor.GetColorForm(RareColor.DaysOffColorString,
                string.Format(LeanLocalization.GetTranslationText("VacationEventPanel/EventDays"), d));
        }
        else
        {
            text.text = RareColor.GetColorForm(RareColor.DaysColorString,
                string.Format(LeanLocalization.GetTranslationText("VacationEventPanel/EventDays"), d));
        }

        textHover.text = "";
        refresh = true;
    }

    void SetTextDaysHover(string showType)
    {
        text.text = text.text;
        // The hover label is appended after a dash; the day text itself is left as is.
        textHover.text = " - " + showType;
        if (setTextOnEnable.gameObject.activeInHierarchy)
        {
            setTextOnEnable.Restart();
        }
    }

    public void RefreshDays()
    {
        SetTextDays(eventGroupItem);
        bool has = CheckHasRaceSpecial(data.EventGroup);
        if (has)
        {
            raceMark.gameObject.SetActive(true);
        }
        else
        {
            raceMark.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 检查有没有特殊种族关系
    /// </summary>
    /// <param name="groupID"></param>
    static bool CheckHasRaceSpecial(int groupID)
    {
        // Only a pilot whose race is Race.All can match; then any event in the group with a
        // nonzero RaceSpecial counts.
        if (ShipDatasManager.Instance().currentPilotData.race == Race.All)
        {
            var randomEvents = DataEncounterEventsManager.Instance().GetDataListByEventGroup(groupID);
            foreach (var ramdomEvent in randomEvents)
            {
                if (ramdomEvent.RaceSpecial != 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    void OnClick()
    {
        // GetDataDays gives the cost after reductions; the callback reports whether the days could
        // be spent.
        VacationEventPanel.DaysSpend(GetDataDays(eventGroupItem), (succ) =>
        {
            if (succ)
            {
                EventGroupItem currentEventID = null;
                // Finds the run's event entry whose id matches this data's ID and uses up one of
                // its times; if none matches, currentEventID stays null and is still sent with
                // eventStart.
                foreach (var eventGroupItem in WantedManager.Instance().wantedProcess.currentWanted.eventGroup.events)
                {
                    if (eventGroupItem.id == data.ID)
                    {
                        eventGroupItem.times--;
                        currentEventID = eventGroupItem;
                        break;
                    }
                }

                EventCenter.Instance().EventTrigger(EventName.eventStart, currentEventID);
                EncounterEvent.Event(data.ID);
                if (currentEventID != null&&currentEventID.finished) //检测是否完成了，
                {
                    hideController.Hide();
                }

                starImage.material = null;
                vacationMapPanel.vacationShipPath.HidePath();
            }
            else
            {
                UIManager.Instance().ShowTips("VacationEventPanel/Notice/DaysNotEoughTitle");
            }
        });
    }


    /// <summary>
    /// Cost in days after reductions: vacationDaysSub always, showTagTreasureDaysSub for showID 1
    /// or 2 when that setting is positive, and one more when raceDaysSub is on and the pilot is
    /// Race.All with a race-special event in the group. Example: 4 days, vacationDaysSub 1,
    /// treasure sub 1 on showID 1 and the race day give 4 - 1 - 2 = 1.
    /// </summary>
    public static int GetDataDays(EventGroupItem eventGroupItem)
    {
        int daysSub = 0;
        if (Define.defineValue.showTagTreasureDaysSub > 0)
        {
            if (eventGroupItem.showID == 2 ||
                eventGroupItem.showID == 1)
            {
                daysSub += Define.defineValue.showTagTreasureDaysSub;
            }
        }

        if (Define.defineValue.raceDaysSub)
        {
            if (ShipDatasManager.Instance().currentPilotData.race == Race.All && CheckHasRaceSpecial(eventGroupItem.id))
            {
                daysSub++;
            }
        }

        var d = eventGroupItem.days - Define.defineValue.vacationDaysSub - daysSub;
        // Reductions never make the cost negative; a result of zero or less becomes 0.
        if (d <= 0)
        {
            return 0;
        }

        return d;
    }
}
