/*
 * Places and animates the point where two lasers collide, according to which side won.
 * InitPosAndTarget records the outcome and target and adds to LaserController's shared explosion
 * counter. It shakes the first child and writes win, lose or equal onto the laser. For undefended
 * outcomes it snaps beside the target ship instead. MoveToTarget then tweens toward the target or
 * starts following it. Update keeps the point on the target while following is on, and Clear
 * resets everything and deactivates the object.
 */
using DG;
using DG.Tweening;
using UnityEngine;
using Utils;

public class LaserColliderController : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// 锁定目标
    /// </summary>
    private bool lockTarget = false;

    public ColliderStatus colliderStatus = ColliderStatus.nill;

    /// <summary>
    /// 目标锁定
    /// </summary>
    private ShipUnitController targetController;
    private ShipController shipController;

    //为便于Nofence情况，增加一个向外偏移的距离参数
    private float backOffset = 1.0f;

    #endregion

    #region 方法
    public void Clear()
    {
        // Returning to nill makes MoveToTarget and LockTarget do nothing until the next
        // InitPosAndTarget.
        lockTarget = false;
        colliderStatus = ColliderStatus.nill;
        targetController = null;
        shipController = null;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// 判断目标是否是  锁定
    /// </summary>
    /// <param name="colliderStatus"></param>
    public void InitPosAndTarget(ColliderStatus colliderStatus, ShipUnitController back, LaserController laser, bool playerBackOff, bool enemyBackOff)
    {
        this.colliderStatus = colliderStatus;
        targetController = back;

        switch (colliderStatus)
        {
            case ColliderStatus.equal:
                // A tie counts as two explosions and each decisive outcome as one; the tie's shake
                // direction is random.
                LaserController.laserExplosionCount += 2;
                //抖动
                Shake(UtilsClass.SystemRandomBool() ? Vector3.right : Vector3.left);
                SetLaserStatus(laser, LaserStatus.equal);
                break;
            case ColliderStatus.playerWin:
                ++LaserController.laserExplosionCount;

                Shake(Vector3.right);

                // The status is judged from the target's side: a player win against a target on
                // the player ship marks the laser as winning, and against an enemy target as
                // losing. These branches read back.shipController, so a target is required.
                if (back.shipController.playerflag)
                {
                    SetLaserStatus(laser, LaserStatus.win);
                }
                else
                {
                    SetLaserStatus(laser, LaserStatus.lose);
                }
                break;
            case ColliderStatus.enemyWin:
                ++LaserController.laserExplosionCount;

                Shake(Vector3.left);

                if (back.shipController.playerflag)
                {
                    SetLaserStatus(laser, LaserStatus.lose);
                }
                else
                {
                    SetLaserStatus(laser, LaserStatus.win);
                }
                break;
            case ColliderStatus.playerWinNoDefence:
                ++LaserController.laserExplosionCount;
                // With a target, x becomes its x plus backOffset when enemyBackOff is set, so
                // target x 5 gives 6. Without a target, the enemy ship from BattleManager is used
                // and kept for Update.
                if (targetController != null)
                    transform.position = new Vector3(targetController.transform.position.x + (enemyBackOff ? backOffset : 0), transform.position.y, transform.position.z);
                else
                {
                    shipController = Singleton<BattleManager>.Instance().enemyShip;
                    transform.position = new Vector3(shipController.transform.position.x + (enemyBackOff ? backOffset : 0), transform.position.y, transform.position.z);
                }
                lockTarget = true;

                break;
            case ColliderStatus.enemyWinNoDefence:
                ++LaserController.laserExplosionCount;
                // Player-side case: with a target at x 5 and playerBackOff set, the point goes to
                // 4.
                if (targetController != null)
                    transform.position = new Vector3(targetController.transform.position.x - (playerBackOff ? backOffset : 0), transform.position.y, transform.position.z);
                else
                {
                    shipController = Singleton<BattleManager>.Instance().playerShip;
                    transform.position = new Vector3(shipController.transform.position.x + (playerBackOff ? backOffset : 0), transform.position.y, transform.position.z);
                }
                lockTarget = true;
                break;
        }
    }

    private void SetLaserStatus(LaserController laser, LaserStatus laserStatus)
    {
        // A null laser is left untouched, and statuses other than the three listed are ignored.
        if (laser != null)
        {
            switch (laserStatus)
            {
                case LaserStatus.equal:
                    laser.laserStatus = LaserStatus.equal;
                    break;
                case LaserStatus.win:
                    laser.laserStatus = LaserStatus.win;
                    break;
                case LaserStatus.lose:
                    laser.laserStatus = LaserStatus.lose;

                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 抖动
    /// </summary>
    /// <param name="dir"></param>
    public void Shake(Vector3 dir)
    {
        // Shakes the first child for 1.5 seconds along dir, with vibrato 10 and randomness 120.
        // The object must have at least one child.
        transform.GetChild(0).DOShakePosition(1.5f, dir * 1, 10, 120);
    }

    private void OnDestroy()
    {
        // Kills tweens on both the child and this transform so none outlive the object.
        transform.GetChild(0).DOKill();
        transform.DOKill();
    }

    /// <summary>
    /// 目标移动
    /// </summary>
    /// <param name="moveTime"></param>
    public void MoveToTarget(float moveTime) 
    {
        switch (colliderStatus)
        {
            case ColliderStatus.nill:
                break;
            case ColliderStatus.playerWin:
                // Decisive outcomes slide along x only, accelerating with InCirc; they need a
                // non-null target.
                transform.DOMoveX(targetController.transform.position.x, moveTime).SetEase(Ease.InCirc);
                break;
            case ColliderStatus.enemyWin:
                transform.DOMoveX(targetController.transform.position.x, moveTime).SetEase(Ease.InCirc);
                break;
            case ColliderStatus.playerWinNoDefence:
                lockTarget = true;
                break;
            case ColliderStatus.enemyWinNoDefence:
                lockTarget = true;

                break;
            case ColliderStatus.equal:
                lockTarget = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 跟踪目标
    /// </summary>
    public void LockTarget()
    {
        // Following cannot start before an outcome is set.
        if (colliderStatus == ColliderStatus.nill)
            return;
        lockTarget = true;
    }
    #endregion

    #region 生命周期
    private void Update()
    {
        if (lockTarget)
        {
            // A target is followed on every axis. A fallback ship is followed on x only, keeping
            // the point's own y and z.
            if (targetController != null)
                transform.position = targetController.transform.position;
            else if (shipController != null)
            {
                transform.position = new Vector3(shipController.transform.position.x, transform.position.y, transform.position.z);
            }
        }
    }
    #endregion
}
