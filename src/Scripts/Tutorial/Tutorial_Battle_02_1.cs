/*
 * Shows a short run of explanation pages about the enemy break cell at the first player turn of
 * wanted phase big 0, small 1. Show and Hide add and remove the turn-start and victory listeners.
 * ShowContent opens the pages and each click advances them through ShowNextPage, with blockPanel
 * holding back other input until the last page is passed.
 */
using System.Collections.Generic;
using UnityEngine;
using Tool.Database;

public class Tutorial_Battle_02_1 : TutorialBasePanel
{
    public GameObject content;
    public List<UIAAHideController> showList;

    public GameObject breakInfo;
    public GameObject blockPanel;

    /// <summary>
    /// -1 before opening, so the first ShowNextPage in ShowContent shows page 0.
    /// </summary>
    private int currentPage = -1;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);

        foreach (UIAAHideController hideController in showList)
        {
            hideController.gameObject.SetActive(false);
        }

        content.SetActive(false);
    }

    void ShowNextPage()
    {
        // Each call shows only the page at the new index and hides the rest.
        currentPage += 1;

        for (int i = 0; i < showList.Count; i++)
        {
            if (i != currentPage)
            {
                showList[i].Hide();
                continue;
            }

            showList[i].Show();
        }

        // Once past the last page, every page is hidden and input is unblocked; content stays
        // active, so ShowContent will not reopen the pages.
        if (currentPage >= showList.Count)
        {
            blockPanel.gameObject.SetActive(false);
            return;
        }

        SetPos();

        ReselectCurrentActive(showList[currentPage].gameObject);
    }

    void SetPos()
    {
        // breakInfo is placed over the enemy's break cell on the bar panel.
        SetScreenObjectTargetPos(Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.breakCell.transform.position, breakInfo);
    }

    protected override void OnClick(string btnName)
    {
        ShowNextPage();
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnPre, ShowContent);
        Singleton<EventCenter>.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnPre, ShowContent);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
    }

    void ShowContent()
    {
        // Runs only in the big phase 0 / small phase 1 stage, only in round 1 or earlier, and only
        // when content is not already active.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase != 0 || Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase != 1)
        {
            return;
        }

        if (Singleton<BattleManager>.Instance().round > 1)
        {
            return;
        }

        if (content.gameObject.activeSelf)
        {
            return;
        }

        // Clears the current UI selection before the pages are selected.
        Singleton<UIControllerManager>.Instance().DeselectCurrent();
        blockPanel.gameObject.SetActive(true);
        content.gameObject.SetActive(true);
        currentPage = -1;

        ShowNextPage();
    }

    void WinSignOut(DataEnemyShip data)
    {
        // Victory in any other phase leaves the panel open and listening.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase != 0 || Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase != 1)
        {
            return;
        }

        Close();
    }
}
