/*
 * Explains the enemy break state at the first player turn start where the enemy ship's
 * breakSystem.breakTurn is set, and places info over the enemy break cell. The listener exists
 * only between Show and Hide, and the content.activeSelf check keeps the panel from reopening.
 */
using UnityEngine;

public class Tutorial_EnemyBreak : TutorialBasePanel
{
    public GameObject content;
    public GameObject info;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);

        content.SetActive(false);
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnPre, ShowContent);
    }


    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnPre, ShowContent);
    }

    void ShowContent()
    {
        // Turns without a break are ignored.
        if (Singleton<BattleManager>.Instance().enemyShip.breakSystem.breakTurn)
        {
            if (content.activeSelf)
            {
                return;
            }
            content.SetActive(true);
            ReselectCurrentActive();
            SetScreenObjectTargetPos(Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.breakCell.transform.position, info);
        }
    }

    /// <summary>
    /// Every Close adds 3 to the wanted process extraExp, including the close from a click.
    /// </summary>
    public override void Close()
    {
        base.Close();
        Singleton<WantedManager>.Instance().wantedProcess.processStatistics.extraExp += 3;
    }
}
