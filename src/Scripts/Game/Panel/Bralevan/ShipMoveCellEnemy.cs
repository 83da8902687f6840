/*
 * Replaces the ship move rules with a separate counter, enemyMoveCount, that Init loads from
 * Define.defineValue.enemyMoveCell. Moves and previews here ignore currentMove, moveCount and the
 * free-move flags. MoveReset is emptied, so the turn event inherited from the base Init does not
 * refill the counter. Its Update dims both buttons from this counter alone.
 */
using Lean.Localization;
using System.Collections;
using Tool.Database;
using UnityEngine.UI;
using Utils;

public class ShipMoveCellEnemy : ShipMoveCell
{
    /// <summary>
    /// The default of 1 only applies until Init overwrites it.
    /// </summary>
    public int enemyMoveCount = 1;
    public override void Init(ShipController shipController)
    {
        base.Init(shipController);
        enemyMoveCount = Define.defineValue.enemyMoveCell;
    }

    public override void OnMove(int y)
    {
        if (BattleManager.Instance().turnStatus != TurnStatus.PlayerTurn)
        { return; }
        // The counter drops by one only from a nonzero value, so OnMove alone never takes it below
        // zero.
        if (enemyMoveCount == 0)
        {
            UIManager.Instance().ShowTips("ShipMoveCell/Notice/TalentEnemyNoMoveTitle", "ShipMoveCell/Notice/TalentEnemyNoMoveDes");
        }
        else
        {
            UIControllerManager.Instance().SelectRightestEnergy();
            // The ship's own move points are not spent, unlike in the base OnMove.
            enemyMoveCount--;
            if (PreviewManager.Instance().isPreviewing)
            {
                OnMovePreviewEnd();
            }
            shipController.OnMove(y);
        }
    }

    public override void OnMovePreview(int y)
    {
        if (BattleManager.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            return;
        }
        if (enemyMoveCount == 0)
        {
            return;
        }
        if (PowerController.draggingPowerController != null)
        {
            return;
        }
        if (!PreviewManager.Instance().CheckPreview())
        { return; }
        // No preview move cost is deducted here.
        PreviewManager.Instance().StartPreview(() =>
        {
            shipController.OnMovePreview(y);
        }, null, OnPreviewEndAction);
    }

    /// <summary>
    /// Left empty so the playerTurnCount listener does not restore enemyMoveCount each turn.
    /// </summary>
    public override void MoveReset()
    {
    }

    #region 悬浮提示
    /// <summary>
    /// Same one-second delay as the base tooltip, but placed on the left with its own text keys.
    /// </summary>
    protected override IEnumerator HoverDelay()
    {
        yield return StaticTool.WaitForSeconds(1);
        UIManager.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, panel =>
        {
            string des = string.Format(LeanLocalization.GetTranslationText("ShipMoveCell/Base/TalentEnemyMoveDes"));
            panel.CreateTip(true, LeanLocalization.GetTranslationText("ShipMoveCell/Base/TalentEnemyMoveTitle"), des, ShowDir.left);
            panel.SetPos(transform.position + UnityEngine.Vector3.left * 0.25f, null, 1.5f);
        }, false);
    }
    #endregion


    private void Update()
    {
        if (shipController == null)
        {
            return;
        }
        // Once the counter reaches zero, both buttons dim and their yoyo effects stop; MoveReset
        // here never re-enables them.
        if (enemyMoveCount <= 0)
        {
            DisableUp();
            DisableDown();
        }
        else
        {
            moveUp.color = baseColor;
            moveDown.color = baseColor;
        }

    }

    private void DisableUp()
    {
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
