/*
 * Scripts the first tutorial battle: it cuts off the normal power supply, hands the player fixed
 * powers in rounds one to five, and points arrow markers at what to drag or press next. Show
 * subscribes the handlers to battle events and Hide removes them, so they only react while the
 * panel is shown. The explanation pages in showList advance through ShowNextPage, driven by
 * clicks, by the round-two turn start and by emptying the hand. Arrow followers sit in three lists
 * for hand powers, cannons and support units; drag events, the end of turn calculation and Hide
 * switch them off or rebuild them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tool.Database;
using Utils;
using DG.Tweening;
using Steamworks;

public class Tutorial_Battle_01 : TutorialBasePanel
{
    public GameObject content;
    public List<UIAAHideController> showList;

    public GameObject grid;
    public GameObject energy;
    public GameObject infoUnit;
    public GameObject blockPanel;

    private UIFollower endTurnMark;
    private Button endTurnButton;

    public GameObject mark2;
    public Image imagePart3;
    public ButtonExtension buttonPart3;

    /// <summary>
    /// Index of the showList page on display; -1 means none yet, so the first ShowNextPage lands on
    /// page 0. ShowContent resets it to -1.
    /// </summary>
    private int currentPage = -1;

    /// <summary>
    /// Arrow followers over hand powers, placed 0.85 units above each power and turned 180 degrees
    /// about z.
    /// </summary>
    List<UIFollower> powerMarks = new List<UIFollower>();
    Quaternion powerRotation = Quaternion.Euler(new Vector3(0, 0, 180));
    Vector3 powerOffset = new Vector3(0, 0.85f, 0);

    /// <summary>
    /// Arrows for cannons sit 0.85 units to the left of the unit and are turned -90 degrees about
    /// z.
    /// </summary>
    List<UIFollower> cannonMarks = new List<UIFollower>();
    Quaternion cannonRotation = Quaternion.Euler(new Vector3(0, 0, -90));
    Vector3 cannonOffset = new Vector3(-0.85f, 0f, 0);

    List<UIFollower> supportMarks = new List<UIFollower>();
    Quaternion supportRotation = Quaternion.Euler(new Vector3(0, 0, 180));
    Vector3 supportOffset = new Vector3(0, 0.85f, 0);

    /// <summary>
    /// Offset for the single end-turn arrow, which is a separate follower parented to the end-turn
    /// button rather than kept in a list.
    /// </summary>
    Vector3 endTurnOffset = new Vector3(0, 0.55f, 0);

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);

        // All pages start inactive; ShowNextPage reveals them one at a time.
        foreach (UIAAHideController hideController in showList)
        {
            hideController.gameObject.SetActive(false);
        }
        
        content.gameObject.SetActive(false);

        // Puts the first child of page 2 at the world origin, since reaching page 3 later tweens
        // that same child to a new local position.
        showList[2].transform.GetChild(0).position =Vector3.zero;

        // Zeroes the power counts and hides units with id 11801 before the first round, so the
        // scripted powers in CreatPower make up the hand.
        SetPowerList();
        Singleton<BattleManager>.Instance().playerShip.shipVisual.barPanel.shipMoveCell.gameObject.SetActive(false);
        Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.breakCell.gameObject.SetActive(false);

        var battlePanel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);
        endTurnButton = battlePanel.endTurnButton;
        // The end-turn button and the core stay hidden until the page-0 click or until the
        // round-two hand is spent.
        endTurnButton.gameObject.SetActive(false);
        battlePanel.core.gameObject.SetActive(false);
        // Loads the arrow prefab as the end-turn marker, parents it to the button, resets its
        // scale to one after reparenting, and keeps it hidden until needed.
        endTurnMark = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.tutorial_Arrow).GetComponent<UIFollower>();
        endTurnMark.transform.SetParent(endTurnButton.transform);
        endTurnMark.transform.localScale = Vector3.one;
        endTurnMark.gameObject.SetActive(false);
        endTurnMark.Init(endTurnButton.transform, endTurnOffset);

        // Re-enables page 3's mark, raycast and button, which reaching page 3 switches off.
        mark2.gameObject.SetActive(true);
        imagePart3.raycastTarget = true;
        buttonPart3.interactable = true;
    }

    /// <summary>
    /// At the end of the player turn in round 1 the end-turn button is hidden again until the
    /// round-two hand is used; in other rounds only the arrow over it is hidden.
    /// </summary>
    void TurnEnd()
    {
        if (Singleton<BattleManager>.Instance().round == 1)
        {
            endTurnButton.gameObject.SetActive(false);
            return;
        }

        endTurnMark.gameObject.SetActive(false);
    }

    /// <summary>
    /// Page 0 is handled apart: the first call while it is active leaves currentPage at 0, hides
    /// page 0, lifts the block panel and reveals the end-turn button with its arrow, so the next
    /// call (at the round-two turn start) moves on to page 1.
    /// </summary>
    void ShowNextPage()
    {
        // Once page 0 is no longer active, the call falls through and increments the page.
        if (currentPage == 0 && showList[0].gameObject.activeSelf)
        {
            Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel).endTurnButton.gameObject.SetActive(true);
            endTurnMark.gameObject.SetActive(true);
            showList[0].Hide();
            blockPanel.gameObject.SetActive(false);
            return;
        }

        // Example: from page 1 a click makes currentPage 2, so page 2 is shown and every other
        // index is hidden.
        currentPage += 1;

        for (int i = 0; i < showList.Count; i++)
        {
            if (i != currentPage)
            {
                // Reaching page 3 does not hide the other pages; it clears selection, the mark and
                // input on page 2's first child, tweens that child over 0.25 seconds to half a
                // page child's size plus (20, 50) (size (400, 300) gives (220, 200)), unblocks
                // input and rebuilds the hand arrows. This runs for each non-current index.
                if (currentPage == 3)
                {
                    showList[2].transform.GetChild(0).GetComponent<ButtonExtension>().OnDeselect(null);
                    mark2.gameObject.SetActive(false);
                    imagePart3.raycastTarget = false;
                    buttonPart3.interactable = false;
                    showList[2].transform.GetChild(0).DOLocalMove(showList[i].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta / 2 + new Vector2(20, 50), 0.25f); 
                    blockPanel.gameObject.SetActive(false);
                    InitPowerMark();
                    continue;
                }

                showList[i].Hide();
                continue;
            }

            showList[i].Show();

            // Page 1 blocks the board again while it is being read.
            if(i == 1)
            {
                blockPanel.gameObject.SetActive(true);
            }
        }

        // Past the last page nothing is positioned or selected; content stays active, which also
        // keeps ShowContent from restarting the pages.
        if (currentPage >= showList.Count)
        {
            return;
        }

        SetPos();

        ReselectCurrentActive(showList[currentPage].gameObject);
    }

    void SetPos()
    {
        SetScreenObjectTargetPos(Vector3.zero, grid);
        SetScreenObjectTargetPos(Singleton<PowerManager>.Instance().powerPostionHolder.transform.position, energy);
        SetScreenObjectTargetPos(Singleton<BattleManager>.Instance().playerShip.transform.position + Define.cellSizeCenterOffset, infoUnit);
    }

    protected override void OnClick(string btnName)
    {
        ShowNextPage();
    }

    public override void Show()
    {
        base.Show();

        // Each listener added here has a matching removal in Hide; a new one needs both, or it
        // keeps firing after the panel is hidden.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnInit, CreatPower);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnEnd, TurnEnd);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInit, SetPowerList);
        Singleton<EventCenter>.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculateEnd, ClearMark);
        Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterOver, LoadPower);
        Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerDragStart, DragBegin);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.powerDragEnd, DragEnd);
    }

    /// <summary>
    /// Runs after a power is loaded, and only player-ship loads count. When the hand becomes empty,
    /// round 1 opens the pages, and round 2 advances a page and reveals the end-turn button with
    /// its arrow. Other rounds and non-empty hands do nothing.
    /// </summary>
    void LoadPower(PowerData powerData)
    {
        if (!powerData.shipUnitController.shipController.playerflag)
        {
            return;
        }

        if (Singleton<PowerManager>.Instance().GetHandPowersNum() == 0)
        {
            if (Singleton<BattleManager>.Instance().round == 1)
            {
                ShowContent();
                return;
            }
            else if (Singleton<BattleManager>.Instance().round == 2)
            {
                ShowNextPage();
                endTurnButton.gameObject.SetActive(true);
                endTurnMark.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// While a power is dragged, the hand arrows are hidden and arrows move to the units that can
    /// take its color.
    /// </summary>
    void DragBegin(PowerController powerController)
    {
        foreach (UIFollower item in powerMarks)
        {
            item.gameObject.SetActive(false);
        }

        InitUnitMark(powerController.energyData.powerColor);
    }

    /// <summary>
    /// Dropping clears the unit arrows and restores arrows on whatever powers remain in hand.
    /// </summary>
    void DragEnd()
    {
        foreach (UIFollower item in cannonMarks)
        {
            item.gameObject.SetActive(false);
        }

        foreach (UIFollower item in supportMarks)
        {
            item.gameObject.SetActive(false);
        }

        InitPowerMark();
    }

    /// <summary>
    /// Called by name through Invoke in round 1, so renaming it breaks that call. If any power
    /// arrow is already active, it leaves the arrows alone; otherwise it builds them.
    /// </summary>
    void InitInitPowerMark()
    {
        foreach (UIFollower item in powerMarks)
        {
            if (item.gameObject.activeSelf)
            {
                return;
            }
        }

        InitPowerMark();
    }

    public void InitPowerMark()
    {
        // From round 3 on, no hand arrows are drawn.
        if(Singleton<BattleManager>.Instance().round >= 3)
        {
            return;
        }

        // Every listed arrow is hidden first; then CreateResourcesByLowUse supplies one follower
        // from powerMarks under this transform for each hand power.
        foreach (UIFollower item in powerMarks)
        {
            item.gameObject.SetActive(false);
        }

        foreach (EnergyData powerData in Singleton<PowerManager>.Instance().GetHandPowers())
        {
            var followPowerUI = UtilsClass.CreateResourcesByLowUse(powerMarks, transform, FilePath.tutorial_Arrow, null);
            followPowerUI.Init(powerData.powerController.gameObject.transform, powerOffset);
            followPowerUI.transform.rotation = powerRotation;
        }
    }

    /// <summary>
    /// Points at valid drop targets for a dragged power of the given color, and only before round
    /// 3.
    /// </summary>
    void InitUnitMark(PowerColor powerColor)
    {
        if (Singleton<BattleManager>.Instance().round >= 3)
        {
            return;
        }

        foreach (UIFollower item in cannonMarks)
        {
            item.gameObject.SetActive(false);
        }

        foreach (UIFollower item in supportMarks)
        {
            item.gameObject.SetActive(false);
        }

        // White powers mark every cannon for which CheckLoadable accepts white.
        if (powerColor == PowerColor.White)
        {
            foreach (ShipUnitController item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
            {
                if (item.shipUnitTag == ShipUnitTag.Cannon && item.CheckLoadable(powerColor))
                {
                    var followPowerUI = UtilsClass.CreateResourcesByLowUse(cannonMarks, transform, FilePath.tutorial_Arrow, null);
                    followPowerUI.Init(item.shipUnitVisual.gameObject.transform, cannonOffset);
                    followPowerUI.transform.rotation = cannonRotation;
                }
            }
        }
        else
        {
            // Other colors mark only the first support unit with an empty slot whose rare value is
            // at most the color's enum value, and then return.
            foreach (ShipUnitController item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
            {
                if (item.shipUnitTag != ShipUnitTag.Support)
                {
                    continue;
                }

                foreach (ShipUnitSlot item2 in item.unitSlots)
                {
                    if (item2.powerData == null && item2.rare <= (int)powerColor)
                    {
                        var followPowerUI = UtilsClass.CreateResourcesByLowUse(supportMarks, transform, FilePath.tutorial_Arrow, null);
                        followPowerUI.Init(item.shipUnitVisual.gameObject.transform, supportOffset);
                        followPowerUI.transform.rotation = supportRotation;
                        return;
                    }
                }
            }
            // If no support slot qualifies, cannons are marked as they would be for a white power.
            // The recursion ends because White takes the other branch.
            InitUnitMark(PowerColor.White);
        }
    }

    public override void Hide()
    {
        base.Hide();

        // Clears all arrows, including the end-turn arrow, before detaching the handlers.
        ClearMark();

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnInit, CreatPower);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInit, SetPowerList);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnEnd, TurnEnd);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculateEnd, ClearMark);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfterOver, LoadPower);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerDragStart, DragBegin);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.powerDragEnd, DragEnd);
    }

    /// <summary>
    /// Hands out scripted powers at each player turn start in rounds 1 to 5; with the per-turn
    /// count zeroed by SetPowerList, these calls supply the hand. Any other round restores the
    /// configured per-turn count from Define.
    /// </summary>
    void CreatPower()
    {
        if (Singleton<BattleManager>.Instance().round == 1)
        {
            Singleton<PowerManager>.Instance().CreatePower(2, PowerColor.White, true);
            Singleton<PowerManager>.Instance().CreatePower(2, PowerColor.White, true);
            Singleton<PowerManager>.Instance().CreatePower(3, PowerColor.White, true);
            Singleton<PowerManager>.Instance().CreatePower(4, PowerColor.White, true);
            // The hand arrows are placed 0.5 seconds later, not at once.
            Invoke("InitInitPowerMark", 0.5f);
        }
        else if (Singleton<BattleManager>.Instance().round == 2)
        {
            Singleton<PowerManager>.Instance().CreatePower(3, PowerColor.White, true);
            Singleton<PowerManager>.Instance().CreatePower(3, PowerColor.White, true);
            Singleton<PowerManager>.Instance().CreatePower(2, PowerColor.Purple, true);

            // Round 2 shows the units with id 11801 that SetPowerList hid, then opens the next
            // page.
            foreach (ShipUnitController item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
            {
                if (item.unitData.id == 11801)
                {
                    item.gameObject.SetActive(true);
                }
            }

            ShowNextPage();
        }
        else if (Singleton<BattleManager>.Instance().round == 3)
        {
            Singleton<PowerManager>.Instance().CreatePower(3, PowerColor.White, true);
            Singleton<PowerManager>.Instance().CreatePower(2, PowerColor.Blue, true);
            Singleton<PowerManager>.Instance().CreatePower(2, PowerColor.Blue, true);
        }
        else if (Singleton<BattleManager>.Instance().round == 4)
        {
            Singleton<PowerManager>.Instance().CreatePower(3, PowerColor.Purple, true);
            Singleton<PowerManager>.Instance().CreatePower(5, PowerColor.White, true);
            Singleton<PowerManager>.Instance().CreatePower(4, PowerColor.White, true);
        }
        else if (Singleton<BattleManager>.Instance().round == 5)
        {
            Singleton<PowerManager>.Instance().CreatePower(5, PowerColor.Purple, true);
            Singleton<PowerManager>.Instance().CreatePower(4, PowerColor.Blue, true);
            Singleton<PowerManager>.Instance().CreatePower(5, PowerColor.White, true);
        }
        else
        {
            Singleton<PowerManager>.Instance().powerNumEveryTurn = Define.defineValue.powerNumEveryTurn;
        }
    }

    /// <summary>
    /// Hides all three arrow lists and the end-turn arrow; it runs when turn calculation ends and
    /// on Hide.
    /// </summary>
    void ClearMark()
    {
        foreach (UIFollower item in powerMarks)
        {
            item.gameObject.SetActive(false);
        }

        foreach (UIFollower item in cannonMarks)
        {
            item.gameObject.SetActive(false);
        }

        foreach (UIFollower item in supportMarks)
        {
            item.gameObject.SetActive(false);
        }

        endTurnMark.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs at Init and again on battleInit. Zeroing powerInitNum and powerNumEveryTurn stops the
    /// normal power supply, and units with id 11801 stay hidden until round 2.
    /// </summary>
    void SetPowerList()
    {
        Singleton<PowerManager>.Instance().powerInitNum = 0;
        Singleton<PowerManager>.Instance().powerNumEveryTurn = 0;
        foreach (var shipUnitController in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
        {
            if (shipUnitController.unitData.id == 11801)
            {
                shipUnitController.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the page sequence from page 0, only in round 1 or earlier and only if content isn't
    /// already showing; blockPanel holds back other input while the pages are read.
    /// </summary>
    void ShowContent()
    {
        if (Singleton<BattleManager>.Instance().round > 1)
        {
            return;
        }

        if (content.gameObject.activeSelf)
        {
            return;
        }

        blockPanel.gameObject.SetActive(true);
        content.gameObject.SetActive(true);
        currentPage = -1;

        ShowNextPage();
    }

    /// <summary>
    /// Victory closes the tutorial whichever page is open.
    /// </summary>
    void WinSignOut(DataEnemyShip data)
    {
        Close();
    }
}
