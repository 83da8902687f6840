/*
 * Shows a battle outcome marker. Refresh picks one of four result sprites and a normal or hover
 * color from the BattleResultInfo, and shows a death icon for the losing side when HPBarPanel
 * previews its death. The sprites are static and loaded in Awake only while still null, so all
 * instances share them. Awake, and Refresh when valueChanged is set, pop the marker's parent in
 * from zero to full scale over half a second. OnDestroy kills tweens on this object, the text and
 * that parent.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class WorldTextResult : MonoBehaviour
{
    public TextMeshPro text;
    public SpriteRenderer under;

    public SpriteRenderer deathPlayer;
    public SpriteRenderer deathEnemy;
    /// <summary>
    /// Shared by every instance; a sprite is filled lazily by whichever Awake first finds it null.
    /// </summary>
    private static Sprite playerWin;
    private static Sprite enemyWin;
    private static Sprite equal;
    private static Sprite miss;

    private Tween underEnableTween;

    private void Awake()
    {
        if (playerWin == null)
        {
            playerWin = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconEffect + "result_win");
        }

        if (enemyWin == null)
        {
            enemyWin = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconEffect + "result_lose");
        }

        if (equal == null)
        {
            equal = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconEffect + "result_equal");
        }

        if (miss == null)
        {
            miss = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconEffect + "result_miss");
        }
        if (underEnableTween != null)
        {
            underEnableTween.Kill();
        }

        // Starting at zero scale makes the parent grow to full size over 0.5 seconds.
        under.transform.parent.transform.localScale = Vector3.zero;
        underEnableTween = under.transform.parent.DOScale(Vector3.one, 0.5f);
    }

    /// <summary>
    /// Hides the marker and both death icons, leaving the sprite, color and tweens as they are.
    /// </summary>
    public void Off()
    {
        under.gameObject.SetActive(false);
        deathEnemy.gameObject.SetActive(false);
        deathPlayer.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        transform.DOKill();
        text.transform.DOKill();
        under.transform.parent.DOKill();
        if (underEnableTween != null)
        {
            underEnableTween.Kill();
        }
    }

    public void Refresh(bool hovering, BattleResultInfo battleResultInfo, bool valueChanged = false)
    {
        // With both totals zero the marker is hidden, but the sprite and color below are still
        // set, so they are correct if it is shown again.
        if (battleResultInfo.playerTotal == 0 && battleResultInfo.enemyTotal == 0)
        {
            under.gameObject.SetActive(false);
        }
        else
        {
            under.gameObject.SetActive(true);
        }
        // Both death icons are reset on each refresh; only the winning branches below can turn one
        // back on.
        deathEnemy.gameObject.SetActive(false);
        deathPlayer.gameObject.SetActive(false);

        // The pop-in replays only when valueChanged is true; a hover-only refresh keeps the
        // current scale.
        if (valueChanged)
        {
            if (underEnableTween != null)
            {
                underEnableTween.Kill();
            }
            under.transform.parent.transform.localScale = Vector3.zero;
            underEnableTween = under.transform.parent.DOScale(Vector3.one, 0.5f);
        }

        // A missing ship on either side takes precedence over result and shows the miss sprite
        // with the draw colors.
        if (battleResultInfo.playerShipController == null || battleResultInfo.enemyShipController == null)
        {
            under.sprite = miss;
            if (!hovering)
            {
                under.color = RareColor.battleResultUnderImageEqual;
            }
            else
            {
                under.color = RareColor.battleResultUnderImageHoverEqual;
            }
        }
        else
        {
            // A positive result means the player won, negative the enemy, zero a draw. For
            // example, result 3 shows the win sprite and, if the enemy's death is previewed, the
            // enemy death icon.
            if (battleResultInfo.result > 0)
            {
                under.sprite = playerWin;
                if (!hovering)
                {
                    under.color = RareColor.battlePlayerUnderImageColor;
                }
                else
                {
                    under.color = RareColor.battlePlayerUnderImageHoverColor;
                }
                // The enemy controller must be a ShipController, or this cast throws.
                if (HPBarPanel.IsDeadPreview((ShipController)battleResultInfo.enemyShipController))
                {
                    deathEnemy.gameObject.SetActive(true);
                }
            }
            else if (battleResultInfo.result < 0)
            {
                under.sprite = enemyWin;
                if (!hovering)
                {
                    under.color = RareColor.battleEnemyUnderImageColor;
                }
                else
                {
                    under.color = RareColor.battleEnemyUnderImageHoverColor;
                }
                if (HPBarPanel.IsDeadPreview((ShipController)battleResultInfo.playerShipController))
                {
                    deathPlayer.gameObject.SetActive(true);
                }
            }
            else if (battleResultInfo.result == 0)
            {
                under.sprite = equal;
                if (!hovering)
                {
                    under.color = RareColor.battleResultUnderImageEqual;
                }
                else
                {
                    under.color = RareColor.battleResultUnderImageHoverEqual;
                }
            }
        }
    }
}
