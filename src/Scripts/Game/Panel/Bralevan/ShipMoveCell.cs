/*
 * Drives the up/down move buttons of a ship during the player's turn. A click goes through OnMove,
 * which spends both the per-turn moveCount and the ship's currentMove, unless moving freely in
 * that direction, and then calls ShipController.OnMove. Hovering runs the same checks through
 * OnMovePreview and PreviewManager against previewCurrentMove. The free-move flags are static and
 * shared by every instance. Update clears them each frame and fires moveCheck or moveCheckPreview
 * so handlers can set them again, then dims the buttons. The playerTurnCount event refills
 * moveCount through MoveReset.
 */
using System.Collections;
using DG.Tweening;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class ShipMoveCell : BasePanel
{
    protected int _moveCount;
    /// <summary>
    /// The setter caps at Define.defineValue.moveCount; with a cap of 1, assigning 3 stores 1.
    /// Values below the cap, including negatives, pass unchanged.
    /// </summary>
    public int moveCount { 
        get { return _moveCount; } 
        set
        {
            if (value > Define.defineValue.moveCount)
            {
                _moveCount = Define.defineValue.moveCount;
            }
            else
            {
                _moveCount = value;
            }
        }
    }

    protected ShipController shipController;
    public static bool freeMoveUp;
    public static bool freeMoveDown;
    /// <summary>
    /// The getter is true if either direction is free. The setter writes the same value to both
    /// directions.
    /// </summary>
    public static bool freeMove { 
        protected get {
            return freeMoveUp || freeMoveDown;
        }
        set {
            freeMoveUp = value;
            freeMoveDown = value;
        }
    }
    /// <summary>
    /// Positive y means up; zero and negative y use the down flag.
    /// </summary>
    public static bool IsFreeMove(int y)
    {
        if (y > 0)
        {
            return freeMoveUp;
        }
        else
        {
            return freeMoveDown;
        }
    }

    protected Image moveUp;
    protected Image moveDown;
    protected ImageEffect moveUpYoyo;
    protected ImageEffect moveDownYoyo;
    protected ButtonExtension buttonExtensionUp;
    protected ButtonExtension buttonExtensionDown;
    protected Color baseColor;

    public virtual void Init(ShipController shipController)
    {
        this.shipController = shipController;
        moveUp = GetController<Image>("MoveUp");
        moveDown = GetController<Image>("MoveDown");
        _moveCount = Define.defineValue.moveCount;

        // Both buttons use this one colour from moveUp for their normal and dimmed states.
        baseColor = moveUp.color;

        if (buttonExtensionUp == null)
        {
            buttonExtensionUp = moveUp.GetComponent<ButtonExtension>();
        }
        if (buttonExtensionDown == null)
        {
            buttonExtensionDown = moveDown.GetComponent<ButtonExtension>();
        }

        moveUpYoyo = moveUp.GetComponentInChildren<ImageEffect>();
        moveDownYoyo = moveDown.GetComponentInChildren<ImageEffect>();

        buttonExtensionUp.AddPointEnter(OnPointEnterUp);
        buttonExtensionUp.AddPointExit(OnPointExitUp);

        buttonExtensionDown.AddPointEnter(OnPointEnterDown);
        buttonExtensionDown.AddPointExit(OnPointExitDown);

        // OnDestroy removes these same two listeners, so the manager is not left holding handlers
        // of a destroyed cell.
        EventCenter.Instance().AddEventListener(EventName.playerTurnCount, MoveReset);
        EventCenter.Instance().AddEventListener(EventName.previewEnd, MoveFreeCheck);
    }

    private void OnDestroy()
    {
        EventCenter.Instance().RemoveEventListener(EventName.playerTurnCount, MoveReset);
        EventCenter.Instance().RemoveEventListener(EventName.previewEnd, MoveFreeCheck);
    }

    public virtual void OnMove(int y)
    {
        if (BattleManager.Instance().turnStatus != TurnStatus.PlayerTurn)
        { return; }
        // With no ship moves left and no free move that way, the click only shows a notice and
        // switches on the banner's move-text effect.
        if (shipController.shipData.currentMove == 0 && !IsFreeMove(y))
        {
            UIManager.Instance().ShowTips("ShipMoveCell/Notice/NoMoveTitle", "ShipMoveCell/Notice/NoMoveDes");

            BannerPanel bannerPanel = UIManager.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
            if (bannerPanel != null)
            {
                UnityEngine.VFX.VisualEffect visualEffect = bannerPanel.moveText.GetComponentInChildren<UnityEngine.VFX.VisualEffect>(true);
                if (visualEffect != null)
                {
                    if (!visualEffect.gameObject.activeSelf)
                    {
                        visualEffect.gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            UIControllerManager.Instance().SelectRightestEnergy();
            // moveCount limits uses per turn apart from currentMove. With a cap of 1, the first
            // click drops it to 0 and later clicks show the once-per-turn notice until MoveReset.
            if (moveCount > 0)
            {
                moveCount -= 1;
                // Any hover preview is ended before the real move changes ship data.
                if (PreviewManager.Instance().isPreviewing)
                {
                    OnMovePreviewEnd();
                }
                // A free move still uses up moveCount but leaves currentMove untouched.
                if (!IsFreeMove(y))
                {
                    shipController.shipData.SetMove_Battle(-1);
                }

                shipController.OnMove(y);
            }
            else
            {
                UIManager.Instance().ShowTips("ShipMoveCell/Notice/TurnOnceTitle", "ShipMoveCell/Notice/TurnOnceDes");
            }
        }
    }

    /// <summary>
    /// Uses the same gates as OnMove plus an active power drag and PreviewManager.CheckPreview, but
    /// fails silently with no notices.
    /// </summary>
    public virtual void OnMovePreview(int y)
    {
        if (BattleManager.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            return;
        }
        if (shipController.shipData.currentMove == 0 && !IsFreeMove(y))
        {
            return;
        }
        if (PowerController.draggingPowerController != null)
        {
            return;
        }

        if (moveCount <= 0)
        {
            return;
        }

        if (!PreviewManager.Instance().CheckPreview())
        { return; }
        PreviewManager.Instance().StartPreview(() =>
        {
            if (!IsFreeMove(y))
            {
                // The cost is taken from previewCurrentMove by reference, so the real currentMove
                // stays unchanged during a preview.
                shipController.shipData.SetMove_BattlePreview(ref shipController.previewCurrentMove, -1);
            }

            shipController.OnMovePreview(y);
        }, null, OnPreviewEndAction);
    }

    public virtual void OnMovePreviewEnd()
    {
        PreviewManager.Instance().EndPreview();
    }

    protected void OnPreviewEndAction()
    {
        shipController.OnMovePreviewEnd();
    }

    /// <summary>
    /// The yoyo effects are switched back on only here, since DisableUp/DisableDown turn them off
    /// and Update never re-enables them.
    /// </summary>
    public virtual void MoveReset()
    {
        moveCount = Define.defineValue.moveCount;
        moveUpYoyo.enabled = true;
        moveDownYoyo.enabled = true;
    }

    #region 悬浮提示
    /// <summary>
    /// Any pending tooltip timer is stopped first, so only one runs at a time. The preview starts
    /// at once, while the tip waits a second.
    /// </summary>
    public virtual void OnPointEnterUp()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        // StartCoroutine is only attempted while this object is active.
        if (gameObject.activeSelf)
        {
            coroutine = StartCoroutine(HoverDelay());
        }

        OnMovePreview(1);
    }

    /// <summary>
    /// Leaving cancels a tooltip that has not appeared yet, hides one that has, and ends the
    /// preview.
    /// </summary>
    public virtual void OnPointExitUp()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

        OnMovePreviewEnd();
    }

    public virtual void OnPointEnterDown()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        if (gameObject.activeSelf)
        {
            coroutine = StartCoroutine(HoverDelay());
        }

        OnMovePreview(-1);
    }

    public virtual void OnPointExitDown()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

        OnMovePreviewEnd();
    }

    /// <summary>
    /// Both buttons share this handle, so moving from one to the other cancels the first timer.
    /// </summary>
    protected Coroutine coroutine;
    /// <summary>
    /// The tip appears one second after entering and sits to the right of the cell.
    /// </summary>
    protected virtual IEnumerator HoverDelay()
    {
        yield return StaticTool.WaitForSeconds(1);
        UIManager.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, panel =>
        {
            string des = string.Format(LeanLocalization.GetTranslationText("ShipMoveCell/Base/Des"));
            panel.CreateTip(true, LeanLocalization.GetTranslationText("ShipMoveCell/Base/Title"), des, ShowDir.right);
            panel.SetPos(transform.position + Vector3.right * 0.25f, null, 1.5f);
        }, false);
    }
    #endregion

    /// <summary>
    /// After a preview ends, the flags are rebuilt through the non-preview moveCheck event for this
    /// ship.
    /// </summary>
    private void MoveFreeCheck()
    {
        freeMove = false;
        EventCenter.Instance().EventTrigger(EventName.moveCheck, shipController);
    }

    private void Update()
    {
        if (shipController == null)
        {
            return;
        }
        
        // Clearing before the event means that afterwards the flags hold only what its handlers
        // set this frame.
        freeMove = false;

        if (PreviewManager.Instance().isPreviewing)
        {
            EventCenter.Instance().EventTrigger(EventName.moveCheckPreview, shipController);
        }
        else
        {
            EventCenter.Instance().EventTrigger(EventName.moveCheck, shipController);
        }

        // Example: moveCount 1, currentMove 0 and only freeMoveUp set gives a normal up button and
        // a dimmed down button.
        if (moveCount <= 0)
        {
            DisableUp();
            DisableDown();
        }
        else
        {
            if (shipController.shipData.currentMove == 0)
            {
                if (!IsFreeMove(1))
                {
                    DisableUp();
                }
                else
                {
                    moveUp.color = baseColor;
                }

                if (!IsFreeMove(-1))
                {
                    DisableDown();
                }
                else
                {
                    moveDown.color = baseColor;
                }
            }
            else
            {
                moveUp.color = baseColor;
                moveDown.color = baseColor;
            }
        }

    }

    private void DisableUp()
    {
        // Multiplying a Color by 0.5 halves all four channels, so the button becomes both darker
        // and half transparent.
        moveUp.color = baseColor * 0.5f;

        if (moveUpYoyo != null)
        {
            moveUpYoyo.enabled = false;
        }
    }

    private void DisableDown()
    {
        moveDown.color = baseColor * 0.5f;

        if (moveDownYoyo != null)
        {
            moveDownYoyo.enabled = false;
        }
    }

    #region 按键检测
    /// <summary>
    /// The names match the controls found in Init; up sends y = 1 and down sends y = -1.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        if (btnName == "MoveUp")
        {
            OnMove(1);
        }
        if (btnName == "MoveDown")
        {
            OnMove(-1);
        }
    }
    #endregion
}
