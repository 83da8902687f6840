/*
 * Holds the outcome of one battle grid row: the player and enemy ships on that row, their totals,
 * and a signed result comparing them. SetPlayerInfo and SetEnemyInfo fill each side, GetResult
 * turns the difference into result (positive favours the player, negative the enemy),
 * RefreshDamage hands that result to the DamageMaker, and ShowTextMesh draws three world texts for
 * the row. GetResult must run before RefreshDamage and ShowTextMeshTotal, or they read a stale
 * result. The last* fields remember what was shown so the entrance effect plays only on a change,
 * and hovering swaps every text to hover colors.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// 每行战斗结果信息
/// </summary>
public class BattleResultInfo
{
    #region 基础信息

    /// <summary>
    /// 行数
    /// </summary>
    public int y;
    /// <summary>
    /// 此行玩家舰船控制器
    /// </summary>
    public PlayerShipController playerShipController;

    /// <summary>
    /// 此行敌方舰船控制器
    /// </summary>
    public EnemyShipController enemyShipController;

    /// <summary>
    /// 行中所有玩家战力和
    /// </summary>
    public int playerLine;

    /// <summary>
    /// 行中所有敌方战力和
    /// </summary>
    public int enemyLine;

    /// <summary>
    /// 玩家总共伤害
    /// </summary>
    public int playerTotal;

    /// <summary>
    /// 敌方总共伤害
    /// </summary>
    public int enemyTotal;

    /// <summary>
    /// 玩家临时显示
    /// </summary>
    public TextMeshPro playerTextMesh;

    /// <summary>
    /// 敌方临时显示
    /// </summary>
    public TextMeshPro enemyTextMesh;

    /// <summary>
    /// 结果临时显示
    /// </summary>
    public TextMeshPro resultTextMesh;
    /// <summary>
    /// Player total shown by the previous ShowTextMeshPlayer call. It starts at 0, so the first
    /// nonzero total plays the entrance effect.
    /// </summary>
    int lastPlayer;
    int lastEnemy;
    /// <summary>
    /// Result shown by the previous ShowTextMeshTotal call. It is compared with result to decide
    /// whether the effect plays.
    /// </summary>
    public int lastTotal;

    public Sprite resultUnderImage;
    public Sprite deathImage;
    /// <summary>
    /// 玩家数据容器
    /// </summary>
    public PowerDataLineContainer playerContainer;
    /// <summary>
    /// 敌方数据容器
    /// </summary>
    public PowerDataLineContainer enemyContainer;

    /// <summary>
    /// 悬停
    /// </summary>
    public bool hovering;

    /// <summary>
    /// Set to true only inside ShowTextMeshTotal when result differs from lastTotal, and cleared at
    /// the end of that same call. So only SetColorHoverTotal, called in between, can pass true to
    /// WorldTextResult.Refresh.
    /// </summary>
    public bool valueChanged;
    #endregion 基础信息
    /// <summary>
    /// 伤害制作器
    /// </summary>
    public DamageMaker damageMaker;

    /// <summary>
    /// Signed outcome of the row: positive is the amount the player side wins by, negative the
    /// amount the enemy side wins by, and 0 a tie.
    /// </summary>
    public int result;

    public BattleResultInfo(int y, PlayerShipController playerShipController, EnemyShipController enemyShipController, int playerLine, int enemyLine, int playerTotal, int enemyTotal)
    {
        this.y = y;
        this.playerShipController = playerShipController;
        this.enemyShipController = enemyShipController;
        this.playerLine = playerLine;
        this.enemyLine = enemyLine;
        this.playerTotal = playerTotal;
        this.enemyTotal = enemyTotal;

        // Starts with no ships and zero amount; RefreshDamage fills it in later.
        damageMaker = new DamageMaker(null, null, 0, this);
    }
    /// <summary>
    /// The passed container is only a default. Any unitSetDataLine entry whose key's coor.y maps
    /// through BattleManager to this row replaces it, and if several match, the last one iterated
    /// wins.
    /// </summary>
    public void SetPlayerInfo(PlayerShipController playerShipController, int playerLine, int playerTotal, PowerDataLineContainer powerDataLineContainer)
    {
        this.playerShipController = playerShipController;
        this.playerLine = playerLine;
        this.playerTotal = playerTotal;
        playerContainer = powerDataLineContainer;
        // A null controller keeps the passed container unchanged.
        if (playerShipController != null)
        {
            foreach (var item in playerShipController.unitSetDataLine)
            {
                int ty = BattleManager.Instance().GetBattleGridYByPlayerShipY(item.Key.coor.y);
                if (ty == y)
                {
                    playerContainer = item.Value;
                }
            }
        }
    }
    /// <summary>
    /// Mirrors SetPlayerInfo, but uses the enemy-side row mapping.
    /// </summary>
    public void SetEnemyInfo(EnemyShipController enemyShipController, int enemyLine, int enemyTotal, PowerDataLineContainer powerDataLineContainer)
    {
        this.enemyShipController = enemyShipController;
        this.enemyLine = enemyLine;
        this.enemyTotal = enemyTotal;
        enemyContainer = powerDataLineContainer;
        if (enemyShipController != null)
        {
            foreach (var item in enemyShipController.unitSetDataLine)
            {
                int ty = BattleManager.Instance().GetBattleGridYByEnemyShipY(item.Key.coor.y);
                if (ty == y)
                {
                    enemyContainer = item.Value;
                }
            }
        }
    }

    /// <summary>
    /// Example with no multipliers or replaces and damageMul 1: playerTotal 7 and enemyTotal 3 give
    /// temp 4 and result 4, while playerTotal 2 and enemyTotal 5 give result -3. The attacking
    /// side's damageMul and the receiving side's damaged-multiplier total scale the margin.
    /// </summary>
    public void GetResult()
    {
        int temp = playerTotal - enemyTotal;
        if (temp > 0)
        {
            int enemyResultMul = 1;
            // The receiving side's damaged multipliers apply only when it has at least one.
            // Otherwise the factor stays 1.
            if (enemyContainer?.GetDamagedMuls().Count > 0)
            {
                enemyResultMul = enemyContainer.GetDamagedMulsTotal();
            }
            // Example: temp 4, player damageMul 2 and no enemy multipliers give tempMulti 8.
            int tempMulti = temp * (playerContainer != null ? playerContainer.damageMul : 1) * enemyResultMul;
            // The receiving side's damaged replacement takes precedence over the attacker's damage
            // replacement. Each container computes the final amount from tempMulti.
            if (enemyContainer?.GetDamagedReplaces().Count > 0)
            {
                result = enemyContainer != null ? enemyContainer.GetDamagedTotal(tempMulti) : tempMulti;
            }
            else if (playerContainer?.GetDamageReplaces().Count > 0)
            {
                result = playerContainer != null ? playerContainer.GetDamageTotal(tempMulti) : tempMulti;
            }
            else
                result = tempMulti;
        }
        else if (temp < 0)
        {
            // Mirror of the winning branch with the sides swapped. Here -temp is the positive
            // margin.
            int playerResultMul = 1;
            if (playerContainer?.GetDamagedMuls().Count > 0)
            {
                playerResultMul = playerContainer.GetDamagedMulsTotal();
            }
            int tempMulti = -temp * playerResultMul * (enemyContainer != null ? enemyContainer.damageMul : 1);
            if (playerContainer?.GetDamagedReplaces().Count > 0)
            {
                // The amount is negated so the sign still marks the enemy as the winner.
                result = playerContainer != null ? -playerContainer.GetDamagedTotal(tempMulti) : -tempMulti;
            }
            else if (enemyContainer?.GetDamageReplaces().Count > 0)
            {
                result = enemyContainer != null ? -enemyContainer.GetDamageTotal(tempMulti) : -tempMulti;
            }
            else
                result = -tempMulti;
        }
        else
        {
            // Equal totals, including both being zero, give no damage either way.
            result = 0;
        }
    }

    /// <summary>
    /// For a positive result, the enemy controller is passed first and the player second; a
    /// negative result swaps them. The amount passed is always the magnitude. A tie resets the
    /// maker to nulls and 0.
    /// </summary>
    public void RefreshDamage()
    {
        if (result > 0)
            damageMaker.Refresh(enemyShipController, playerShipController, result);
        else if (result < 0)
            damageMaker.Refresh(playerShipController, enemyShipController, -result);
        else
            damageMaker.Refresh(null, null, 0);
    }
    /// <summary>
    /// Nothing is drawn without a parent. The player text sits one unit left of the origin, the
    /// enemy text one unit right, and the result text at the origin.
    /// </summary>
    public void ShowTextMesh(Vector3 resultPositionOrigion, GameObject father, List<TextMeshPro> playerTextList, List<TextMeshPro> enemyTextList, List<TextMeshPro> resultTextLiST)
    {
        if (father == null)
            return;
        ShowTextMeshPlayer(resultPositionOrigion, father, playerTextList);
        ShowTextMeshEnemy(resultPositionOrigion, father, enemyTextList);
        ShowTextMeshTotal(resultPositionOrigion, father, resultTextLiST);
    }

    public void ShowTextMeshPlayer(Vector3 resultPositionOrigion, GameObject father, List<TextMeshPro> list)
    {
        if (playerTextMesh == null)
        {
            // The text is created on first show under father. Later calls only reactivate the same
            // instance.
            playerTextMesh = UtilsClass.CreateResourcesByLowUse<TextMeshPro>(list, father.transform, FilePath.worldText);
            playerTextMesh.transform.position = GetLineWorldCenterPosition(resultPositionOrigion - new Vector3(1, 0, 0), y);
        }
        else
        {
            playerTextMesh.gameObject.SetActive(true);
        }

        // A zero total blanks the text and leaves its color untouched.
        if (playerTotal == 0)
        {
            playerTextMesh.text = RareColor.emptyString;
        }
        else
        {
            // The text is rewritten and the effect played only when the total changed since the
            // last show.
            if (lastPlayer != playerTotal)
            {
                UIManager.Instance().TextEffectIn(playerTextMesh.gameObject, 2f, .5f);
                playerTextMesh.text = playerTotal + "";
            }
            if (!hovering)
            {
                playerTextMesh.color = RareColor.battlePlayerTextColor;
            }
            else
            {
                playerTextMesh.color = RareColor.battlePlayerHoverTextColor;
            }
        }
        lastPlayer = playerTotal;

        // Position is reapplied on every call, so the text follows a moved origin.
        playerTextMesh.transform.position = GetLineWorldCenterPosition(resultPositionOrigion - new Vector3(1, 0, 0), y);
    }

    public void ShowTextMeshEnemy(Vector3 resultPositionOrigion, GameObject father, List<TextMeshPro> list)
    {
        if (enemyTextMesh == null)
        {
            enemyTextMesh = UtilsClass.CreateResourcesByLowUse<TextMeshPro>(list, father.transform, FilePath.worldText);
            // Enemy column, mirrored to the right of the origin.
            enemyTextMesh.transform.position = GetLineWorldCenterPosition(resultPositionOrigion + new Vector3(1, 0, 0), y);
        }
        else
        {
            enemyTextMesh.gameObject.SetActive(true);
        }

        if (enemyTotal == 0)
        {
            enemyTextMesh.text = RareColor.emptyString;
        }
        else
        {
            // Same change check as the player side, using lastEnemy.
            if (lastEnemy != enemyTotal)
            {
                UIManager.Instance().TextEffectIn(enemyTextMesh.gameObject, 2f, .5f);
                enemyTextMesh.text = enemyTotal + "";
            }
            if (!hovering)
            {
                enemyTextMesh.color = RareColor.battleEnemyTextColor;
            }
            else
            {
                enemyTextMesh.color = RareColor.battleEnemyHoverTextColor;
            }
        }
        lastEnemy = enemyTotal;

        enemyTextMesh.transform.position = GetLineWorldCenterPosition(resultPositionOrigion + new Vector3(1, 0, 0), y);
    }
    public void ShowTextMeshTotal(Vector3 resultPositionOrigion, GameObject father, List<TextMeshPro> list)
    {
        if (resultTextMesh == null)
        {
            // The result text uses its own resource, which carries a WorldTextResult component
            // used below.
            resultTextMesh = UtilsClass.CreateResourcesByLowUse<TextMeshPro>(list, father.transform, FilePath.worldTextResult);
            resultTextMesh.transform.position = GetLineWorldCenterPosition(resultPositionOrigion, y);
            resultTextMesh.transform.SetParent(father.transform);
        }
        else
        {
            resultTextMesh.gameObject.SetActive(true);
        }
        // The result text is blanked only when both totals are zero. A nonzero tie still shows 0.
        if (playerTotal == 0 && enemyTotal == 0)
        {
            resultTextMesh.text = RareColor.emptyString;
            resultTextMesh.GetComponent<WorldTextResult>().Off();
        }
        else
        {
            if (lastTotal != result)
            {
                UIManager.Instance().TextEffectIn(resultTextMesh.gameObject, 2f, .5f);
                valueChanged = true;
            }
            // Only the magnitude is shown; the winning side is conveyed by color.
            if (result > 0)
                resultTextMesh.text = result + "";
            else
                resultTextMesh.text = (-result) + "";
            if (!hovering)
            {
                SetColorTotal();
            }
            else
            {
                SetColorHoverTotal();
            }
        }
        // Recorded after coloring, so the next call compares against this result.
        lastTotal = result;
        valueChanged = false;
        resultTextMesh.transform.position = GetLineWorldCenterPosition(resultPositionOrigion, y);
    }

    /// <summary>
    /// If either ship is missing, the neutral color is used even for a nonzero result. For example,
    /// player 5 against no enemy gives result 5, shown in the equal color.
    /// </summary>
    public void SetColorTotal()
    {
        if (enemyShipController == null || playerShipController == null)
        {
            resultTextMesh.color = RareColor.battleResultTextEqual;
        }
        else if (result > 0)
        {
            resultTextMesh.color = RareColor.battlePlayerTextColor;
        }
        else if (result < 0)
        {
            resultTextMesh.color = RareColor.battleEnemyTextColor;
        }
        else
        {
            resultTextMesh.color = RareColor.battleResultTextEqual;
        }
        resultTextMesh.GetComponent<WorldTextResult>().Refresh(hovering, this, false);
    }
    /// <summary>
    /// Expects ShowTextMesh to have created all three texts first.
    /// </summary>
    public void SetColor()
    {
        playerTextMesh.color = RareColor.battlePlayerTextColor;
        enemyTextMesh.color = RareColor.battleEnemyTextColor;
        SetColorTotal();
    }
    public void SetColorHover()
    {
        playerTextMesh.color = RareColor.battlePlayerHoverTextColor;
        enemyTextMesh.color = RareColor.battleEnemyHoverTextColor;
        SetColorHoverTotal();
    }
    /// <summary>
    /// Same color choice as SetColorTotal with hover colors. This one also forwards valueChanged.
    /// </summary>
    public void SetColorHoverTotal()
    {
        if (enemyShipController == null || playerShipController == null)
        {
            resultTextMesh.color = RareColor.battleResultHoverTextEqual;
        }
        else if (result > 0)
        {
            resultTextMesh.color = RareColor.battlePlayerHoverTextColor;
        }
        else if (result < 0)
        {
            resultTextMesh.color = RareColor.battleEnemyHoverTextColor;
        }
        else
        {
            resultTextMesh.color = RareColor.battleResultHoverTextEqual;
        }
        resultTextMesh.GetComponent<WorldTextResult>().Refresh(hovering, this, valueChanged);
    }

    /// <summary>
    /// One world unit per row, raised half a unit to centre the text. Example: origin (0,0,0) with
    /// y 3 gives (0,3.5,0).
    /// </summary>
    public Vector3 GetLineWorldCenterPosition(Vector3 resultPositionOrigion, int y)
    {
        return new Vector3(0, y) * 1f + resultPositionOrigion +new Vector3(0, .5f,0);
    }

    /// <summary>
    /// Hides without destroying, so the next ShowTextMesh reactivates the same objects.
    /// </summary>
    public void ClearTextMesh()
    {
        if (playerTextMesh != null)
            playerTextMesh.gameObject.SetActive(false);
        if (enemyTextMesh != null)
            enemyTextMesh.gameObject.SetActive(false);
        if (resultTextMesh != null)
            resultTextMesh.gameObject.SetActive(false);
    }

    /// <summary>
    /// Derived only from the sign of result: above 0 is win, 0 is equal, below 0 is lose.
    /// </summary>
    public ResultStatus resultStatus
    {
        get
        {
            if (result > 0)
                return ResultStatus.win;
            else if (result == 0)
                return ResultStatus.equal;
            else
                return ResultStatus.lose;
        }
        set
        {

        }
    }
}
