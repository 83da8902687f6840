/*
 * Lists bounty events as buttons, six to a page, with left and right page buttons and a "page/max"
 * label. Show reads the event list from WantedManager; Init stores it, and
 * RefreshBountyEventInventory binds events to buttons by index, creating buttons only when there
 * are too few. It then hides every button and activates only the current page's slice.
 * Refresh(newProcess) turns to the page holding that event and lights its highlight frame. Each
 * frame, Update dims the panel and makes it non-interactive while any panel registered through
 * SignBlock is active.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class BountyEventPanel : BasePanel, IHideIgnore
{
    public Transform content;

    public List<BountyEventProcess> bountyEvents;

    public List<VacationBountyEventButtonPanel> buttons = new List<VacationBountyEventButtonPanel>();

    public TextMeshProUGUI bountyEventPageText;
    public GameObject bountyEventPageObject;
    public GameObject bountyEventText;
    public ButtonExtension bountyEventPageUp;
    public ButtonExtension bountyEventPageDown;
    /// <summary>
    /// One-based page number; RefreshBountyEventPage pulls it back to the last page when the list
    /// shrinks.
    /// </summary>
    private int bountyEventPage = 1;

    /// <summary>
    /// Panels registered through SignBlock; Update dims this panel while any of them is active.
    /// </summary>
    private List<BasePanel> signBlock = new List<BasePanel>();

    public void Init(List<BountyEventProcess> bountyEvents)
    {
        this.bountyEvents = bountyEvents;
        RefreshBountyEventInventory();
    }

    public void RefreshBountyEventInventory()
    {
        // 处理按钮这里不要乱，顺序永久不变
        if (buttons.Count >= bountyEvents.Count)
        {
            // 如果旧按钮足够用，就不重新实例化了
            for (int i = 0; i < buttons.Count; i++)
            {
                // Buttons past the event count keep their old parent and event but are still
                // hidden below.
                if (i < bountyEvents.Count)
                {
                    buttons[i].transform.SetParent(content.transform);
                    buttons[i].Init(bountyEvents[i]);
                }
                buttons[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // 如果不够，实例化不够的
            for (int i = 0; i < buttons.Count; i++)
            {
                if (i < bountyEvents.Count)
                {
                    buttons[i].transform.SetParent(content.transform);
                    buttons[i].Init(bountyEvents[i]);
                }
                buttons[i].gameObject.SetActive(false);
            }
            // CreateBountyEvent appends to buttons, so buttons[i] is the button just made, and
            // button index stays equal to event index.
            for (int i = buttons.Count; i < bountyEvents.Count; i++)
            {
                CreateBountyEvent(bountyEvents[i]);
                buttons[i].gameObject.SetActive(false);
            }
        }

        // Runs before the range is worked out, so a page number past the new maximum is clamped
        // first.
        RefreshBountyEventPage();

        // 开始显示
        int startIndex = (bountyEventPage - 1) * 6;
        int endIndex = startIndex + 6;
        if (bountyEvents.Count <= endIndex)
        {
            endIndex = bountyEvents.Count;
        }

        for (int i = startIndex; i < endIndex; i++)
        {
            buttons[i].gameObject.SetActive(true);
        }
    }

    int GetBountyEventMaxPage()
    {
        // Example: 6 events gives 5/6+1 = 1 page and 7 gives 2; with 0 events, -1/6 truncates to
        // 0, so it still reports 1 page.
        return (bountyEvents.Count - 1) / 6 + 1;
    }

    void RefreshBountyEventPage()
    {
        // Page逻辑
        int maxPage = GetBountyEventMaxPage();
        if (bountyEventPage > maxPage)
        {
            bountyEventPage = maxPage;
        }

        // With a single page the pager is hidden and bountyEventText is shown instead.
        if (maxPage == 1)
        {
            bountyEventText.gameObject.SetActive(true);
            bountyEventPageObject.SetActive(false);
        }
        else
        {
            bountyEventText.gameObject.SetActive(false);
            bountyEventPageObject.SetActive(true);
        }

        bountyEventPageText.text = string.Format("{0}/{1}", bountyEventPage, maxPage);
    }

    public void Refresh(BountyEventProcess newProcess)
    {
        RefreshBountyEventInventory();

        for (int i = 0; i < buttons.Count; i++)
        {
            if (buttons[i].eventProcess == newProcess)
            {
                // Example: index 7 gives 7/6+1 = page 2; the list is rebuilt a second time only
                // when the page actually changes.
                int page = i / 6 + 1;
                if (page != bountyEventPage)
                {
                    bountyEventPage = page;
                    RefreshBountyEventInventory();
                }

                buttons[i].highlightFrame.gameObject.SetActive(true);
                // Only the first button bound to newProcess is highlighted.
                break;
            }
        }
    }

    public VacationBountyEventButtonPanel CreateBountyEvent(BountyEventProcess bountyEventProcess)
    {
        var asset = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.vacationBountyEventButton);
        VacationBountyEventButtonPanel bountyEvent = asset.GetComponent<VacationBountyEventButtonPanel>();
        bountyEvent.transform.SetParent(content);

        // Position and scale are reset after reparenting so the button sits at the origin of
        // content at unit scale.
        bountyEvent.transform.localPosition = Vector3.zero;
        bountyEvent.transform.localScale = Vector3.one;
        bountyEvent.Init(bountyEventProcess);
        buttons.Add(bountyEvent);
        return bountyEvent;
    }

    public override void Show()
    {
        base.Show();
        SetActive(true);
        Init(Singleton<WantedManager>.Instance().wantedProcess.bountyEvents);

        // Init has already run, so the list is up to date even when the panel is hidden straight
        // away because the tutorial is not over.
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Bountyevent))
        {
            Hide();
        }
    }

    public void SetActive(bool status)
    {
        // An inactive panel is left untouched, so its alpha and interactable state stay as they
        // were.
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (status)
        {
            canvasGroup.interactable = true;
            canvasGroup.alpha = 1f;
        }
        else
        {
            canvasGroup.interactable = false;
            canvasGroup.alpha = 0.5f;
        }
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "BountyEventLeft")
        {
            // Clamped at 1; RefreshBountyEventInventory then shows the matching slice.
            bountyEventPage--;
            if (bountyEventPage <= 1)
            {
                bountyEventPage = 1;
            }
            RefreshBountyEventInventory();
            PageChangeSelect(buttons);
        }
        else if (btnName == "BountyEventRight")
        {
            bountyEventPage++;
            int maxPage = GetBountyEventMaxPage();
            if (bountyEventPage > maxPage)
            {
                bountyEventPage = maxPage;
            }

            RefreshBountyEventInventory();
            PageChangeSelect(buttons);
        }
    }

    void PageChangeSelect(List<VacationBountyEventButtonPanel> buttons)
    {
        // Only moves selection for gamepad input, so that focus is not left on a button the page
        // change has just hidden.
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is Gamepad))
        {
            return;
        }

        ButtonExtension useButton = null;
        // No break, so the last active button in list order, the last one on the current page, is
        // selected.
        foreach (var item in buttons)
        {
            if (item.gameObject.activeInHierarchy)
            {
                useButton = item.buttonExtension;
            }
        }

        if (useButton != null)
        {
            Singleton<UIControllerManager>.Instance().ReselectSelectable(useButton);
        }
    }

    void Update()
    {
        // Runs every frame, so it overrides any earlier SetActive call, including Show's
        // SetActive(true), from the next frame on.
        foreach (var item in signBlock)
        {
            // Skips null entries, which also covers destroyed panels, since Unity objects compare
            // equal to null once destroyed.
            if (item == null)
            {
                continue;
            }

            if (item.gameObject.activeInHierarchy)
            {
                SetActive(false);
                return;
            }
        }
        SetActive(true);
    }

    public void SignBlock(BasePanel block)
    {
        // Registering the same panel twice has no effect.
        if (!signBlock.Contains(block))
        {
            signBlock.Add(block);
        }
    }
}
