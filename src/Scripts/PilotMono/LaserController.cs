/*
 * Drives one cannon line's laser beam: a charge glow while numbers are added, a beam that grows
 * forward and stops at whatever it hits, and a fade or abrupt break when it ends. Init must run
 * first; it fixes the facing side, the collider offset that GetStartPos depends on, the sounds,
 * and the refreshText listener that calls EnableCharge. EnableLaser starts a shot, FixedUpdate
 * then calls UpdateLaser each physics step while the line renderer is on, and DisableLaser ends
 * it. The line's total power, divided into levels of ten, sets the beam width, the effect scale
 * and the cannon sprite material.
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.Events;
using Lean.Localization;
using Coffee.UIExtensions;
using TMPro;
using UnityEngine.UI;
public class LaserController : MonoBehaviour
{
    /// <summary>
    /// Distance term used by GetStartPos; Init forces it negative for enemies so the start point
    /// moves the other way.
    /// </summary>
    public float offset = 0.1f;
    public float speed = 10f;
    private float laserWidth = 1f;//颜色+形状变化
    private Vector3 effectScale = Vector3.one;//颜色+形状变化
    /// <summary>
    /// Static, so every laser shares one volume; Update copies it onto both sounds while they play.
    /// </summary>
    public static float laserAudioRate = 1f;
    /// <summary>
    /// Static and shared by all lasers; EnableLaser resets it to zero, and DisableLaser divides the
    /// explosion volume by it.
    /// </summary>
    public static int laserExplosionCount = 0;

    public BoxCollider2D co;
    int line;
    public LineRenderer lineRenderer;
    public GameObject startEffect;
    public GameObject counterEffect;
    public GameObject chargeEffect;
    public GameObject disappearEffect;
    public GameObject explosionEffect;
    public GameObject laserBreakEffect;
    public GameObject laserHeadEffect;

    public string slotFlyingInEffectString;
    public Vector3 startPos;

    /// <summary>
    /// Only reset to nill here; UpdateLaser reads it to decide when a laser that has lost should
    /// break.
    /// </summary>
    public LaserStatus laserStatus;
    float time;
    Transform hitTarget;

    public bool isPlayer;
    ShipController shipController;

    private Vector3 explosionPos;
    /// <summary>
    /// Set by DisableLaser to make it run once per shot, and read by UpdateLaser and Update to stop
    /// growing the beam and stop forcing volume.
    /// </summary>
    private bool onDisableLaser;

    AudioSource shootSound;
    AudioSource explosionSound;

    /// <summary>
    /// Holds only the fade tween from DisableLaser, so OnDestroy can kill it.
    /// </summary>
    Tween tween;

    /// <summary>
    /// Midpoint and length of the drawn beam, kept for the barrier and disappear effects and
    /// cleared when the explosion fade ends.
    /// </summary>
    public Vector3 centerPos;
    public float lineLength;

    private void Awake()
    {
        co = gameObject.GetComponent<BoxCollider2D>();
        lineRenderer.enabled = false;
        co.enabled = false;

        Utils.UtilsClass.SetStraightLineRenderPos(lineRenderer, transform.position, transform.position);

        startEffect.SetActive(false);
        counterEffect.SetActive(false);
        disappearEffect.SetActive(false);
        chargeEffect.SetActive(false);
        laserHeadEffect.SetActive(false);

        // Captured before any tween changes the width, so RefreshSize always scales from the
        // renderer's authored width.
        initLaserWidth = lineRenderer.startWidth;
    }

    //每次开战前调用，初始化cannonLine
    public void Init(bool isPlayer, ShipController shipController, int line)
    {
        // Called before each battle; it must run before GetStartPos, EnableLaser or EnableCharge
        // because they use the collider offset, sounds and ship it sets up.
        this.isPlayer = isPlayer;
        this.shipController = shipController;
        this.line = line;
        modController = shipController.shipVisual.shipMod;

        if (!isPlayer)
        {
            var for180 = Quaternion.Euler(0, 0, 180);
            startEffect.transform.rotation = for180;
            counterEffect.transform.rotation = for180;
            chargeEffect.transform.rotation = for180;
            disappearEffect.transform.rotation = for180;
            explosionEffect.transform.rotation = for180;
            laserBreakEffect.transform.rotation = for180;
            laserHeadEffect.transform.rotation = for180;

            // Abs keeps the offset negative even if Init runs again on the same enemy laser.
            offset = -Mathf.Abs(offset);
        }
        co.size = new Vector2(0.1f, 1f);
        // With the default offset of 0.1, a player gets x = -0.2 - 0.1 = -0.3, and an enemy gets
        // 0.2 + 0.1 = 0.3.
        co.offset = new Vector2(0.2f * (isPlayer ? -1 : 1) - offset, 0f);
        co.enabled = false;
        startPos = GetStartPos();
        chargeEffect.transform.position = startPos;

        shootSound = Singleton<AudioManager>.Instance().LoadSound(FilePath.sound + "Beam/Beam_Main", gameObject, false);
        explosionSound = Singleton<AudioManager>.Instance().LoadSound(FilePath.sound + "Beam/Explosion_2", gameObject, false);

        // The listener is removed again in OnDestroy.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.refreshText, EnableCharge);
    }

    private void OnDestroy()
    {
        Singleton<AudioManager>.Instance().ClearSound(shootSound);
        Singleton<AudioManager>.Instance().ClearSound(explosionSound);
        if (tween != null)
        {
            tween.Kill();
        }
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.refreshText, EnableCharge);
    }

    private void FixedUpdate()
    {
        if (lineRenderer.enabled)
        {
            UpdateLaser();
        }
    }

    private void Update()
    {
        // Skipped once DisableLaser has started, so the volume is left to the fade-out call made
        // there.
        if (shootSound.isPlaying && !onDisableLaser && shootSound.volume != laserAudioRate)
        {
            shootSound.volume = laserAudioRate;
        }
        if (explosionSound.isPlaying && !onDisableLaser && explosionSound.volume != laserAudioRate)
        {
            explosionSound.volume = laserAudioRate;
        }
    }

    private void LateUpdate()
    {
        // Keeps the explosion pinned to the recorded hit point each frame, even if the effect's
        // parent moves.
        if (explosionEffect.activeSelf)
        {
            explosionEffect.transform.position = explosionPos;
        }
    }

    public int GetLineTotal()
    {
        return shipController.powerDataLineContainers[line].GetLineTotalPower();
    }

    private int GetLineTotallevel()
    {
        // Integer level from total power, for example 27 becomes 2.
        return (int)(GetLineTotal() / 10f);
    }

    private void EnableCo()
    {
        co.enabled = true;
    }

    public void EnableLaser()
    {
        // The collider turns on only after Define.laserStartDelay; until then UpdateLaser just
        // pins the line's start point and does not grow the beam.
        laserExplosionCount = 0;

        lineRenderer.enabled = true;
        onDisableLaser = false;
        Utils.UtilsClass.SetStraightLineRenderPos(lineRenderer, transform.position, transform.position);
        time = 0f;
        hitTarget = null;
        laserStatus = LaserStatus.nill;
        startPos = GetStartPos();

        startEffect.transform.position = startPos;
        startEffect.SetActive(true);
        Invoke("EnableCo", Define.laserStartDelay);

        disappearEffect.SetActive(false);
        explosionEffect.SetActive(false);
        laserHeadEffect.SetActive(true);

        RefreshSize();
        startEffect.transform.localScale = effectScale;
        counterEffect.transform.localScale = effectScale;
        explosionEffect.transform.localScale = effectScale;
        laserBreakEffect.transform.localScale = effectScale;
        laserHeadEffect.transform.localScale = effectScale;

        // Start width flares from 1.75 times to 1 times laserWidth over 0.3 seconds, while the end
        // width stays at laserWidth.
        float scale = 1.75f;
        DOTween.To(() => scale, end => scale = end, 1.0f, 0.3f).SetEase(Ease.InSine).OnUpdate(() =>
        {
            lineRenderer.startWidth = scale * laserWidth;
            lineRenderer.endWidth = laserWidth;
        });

        // Restores the alpha that a previous fade in DisableLaser drove down to zero.
        foreach (var item in lineRenderer.materials)
        {
            item.SetFloat("_Alpha", 1.0f);
        }

        shootSound.volume = laserAudioRate;
        if (shootSound.isPlaying)
        {
            shootSound.Stop();
        }
        shootSound.Play();

        chargeEffect.SetActive(false);
    }

    private void UpdateLaser()
    {
        // Recomputed every step so the beam start follows the ship.
        startPos = GetStartPos();

        lineRenderer.SetPosition(0, startPos);

        if (!co.enabled || onDisableLaser)
        {
            return;
        }

        // In FixedUpdate, Time.deltaTime gives the fixed step, so the beam length grows by speed
        // per second; with speed 10, after 0.5 seconds the ray reaches 5 units.
        time += Time.deltaTime;
        startEffect.transform.position = startPos;
        Vector3 localVector;
        Vector2 localDirect;
        // Fallback end point when nothing is hit; it is measured from transform.position, not from
        // startPos.
        localVector = transform.position + speed * time * new Vector3((isPlayer ? Vector2.right : Vector2.left).x, 0, 0);
        localDirect = isPlayer ? Vector2.right : Vector2.left;
        RaycastHit2D hit = Physics2D.Raycast(startPos, localDirect, speed * time);
        if (hit)
        {
            // A hit on this laser's own collider leaves the end point unchanged for this step.
            if (hit.transform == transform)
            {
                return;
            }
            // The first hit is remembered; a target tagged LaserCollider means two beams meet, so
            // the counter effect replaces the head effect.
            if (hitTarget == null)
            {
                hitTarget = hit.transform;
                if (hitTarget.transform.tag == "LaserCollider")
                {
                    counterEffect.SetActive(true);
                    laserHeadEffect.SetActive(false);
                }
                Utils.UtilsClass.SetStraightLineRenderPos(lineRenderer, startPos, hitTarget.position);
            }
            else
            {
                // Once laserStatus is lose, reaching a different, non-laser target breaks the beam
                // at once with no fade.
                if (hitTarget != hit.transform && hit.transform.tag != "LaserCollider" && laserStatus == LaserStatus.lose)
                {
                    counterEffect.SetActive(false);
                    Utils.UtilsClass.SetStraightLineRenderPos(lineRenderer, startPos, hitTarget.position);
                    DisableLaser(false);
                    return;
                }
            }
            Utils.UtilsClass.SetStraightLineRenderPos(lineRenderer, startPos, hit.point);
        }
        else
        {
            Utils.UtilsClass.SetStraightLineRenderPos(lineRenderer, startPos, localVector);
        }

        // The head and counter effects sit on the last line point, which is either the hit point
        // or the free end.
        counterEffect.transform.position = lineRenderer.GetPosition(lineRenderer.positionCount - 1);
        laserHeadEffect.transform.position = counterEffect.transform.position;

        //给屏障效果使用
        centerPos = (lineRenderer.GetPosition(lineRenderer.positionCount - 1) + lineRenderer.GetPosition(0)) / 2;

        lineLength = Vector3.Distance(lineRenderer.GetPosition(lineRenderer.positionCount - 1), lineRenderer.GetPosition(0));
    }

    public void DisableLaser(bool fade = true)
    {
        // A second call while already disabling does nothing.
        if (onDisableLaser)
        {
            return;
        }
        onDisableLaser = true;

        float process = 1.0f;
        float width = lineRenderer.startWidth;
        Vector3 startEffectScale = startEffect.transform.localScale;
        Vector3 counterEffectScale = counterEffect.transform.localScale;
        var cannonVal = GetCannonMaterialVal();

        if (fade)
        {
            tween = DOTween.To(() => process, end => process = end, 0f, 0.75f).SetEase(Ease.OutSine).OnUpdate(() =>
            {
                lineRenderer.startWidth = width * process;
                lineRenderer.endWidth = width * process;
                startEffect.transform.position = lineRenderer.GetPosition(0);
                startEffect.transform.localScale = startEffectScale * process;
                counterEffect.transform.position = lineRenderer.GetPosition(lineRenderer.positionCount - 1);
                counterEffect.transform.localScale = counterEffectScale * process;

                RefreshCannonMaterialValue(process * cannonVal);

                foreach (var item in lineRenderer.materials)
                {
                    item.SetFloat("_Alpha", process);
                }

                // The disappear effect fires once, when the fade passes 70 percent remaining.
                if (process < 0.7 && !disappearEffect.activeSelf)
                {
                    EnableDisappear(centerPos, lineLength);
                }

            }).OnComplete(() =>
            {
                // Only after the fade ends is the line collapsed and the collider turned off.
                Utils.UtilsClass.SetStraightLineRenderPos(lineRenderer, Vector3.zero, Vector3.zero);
                lineRenderer.enabled = false;

                startEffect.SetActive(false);
                counterEffect.SetActive(false);
                laserHeadEffect.SetActive(false);
                RefreshCannonMaterial(false);
                co.enabled = false;
            });
        }
        else
        {
            // With no fade, the break effect appears at the beam start, and everything is hidden
            // in the same call.
            laserBreakEffect.transform.position = lineRenderer.GetPosition(0);
            laserBreakEffect.SetActive(true);

            Utils.UtilsClass.SetStraightLineRenderPos(lineRenderer, Vector3.zero, Vector3.zero);
            lineRenderer.enabled = false;

            startEffect.SetActive(false);
            counterEffect.SetActive(false);
            laserHeadEffect.SetActive(false);

            co.enabled = false;
        }

        // Only the fade path can reach here with the counter effect still active, because the
        // break path has just hidden it; so only a clashing beam that fades out explodes.
        if (counterEffect.activeSelf)
        {
            explosionPos = hitTarget.transform.position;

            explosionEffect.SetActive(true);
            var explosionLight = explosionEffect.GetComponentInChildren<UnityEngine.Rendering.Universal.Light2D>();
            var oriVal = explosionLight.intensity;

            var val = 1f;
            // The explosion light fades over one second and is then reset to its original
            // intensity for the next use.
            DOTween.To(() => val, end => val = end, 0f, 1f).SetEase(Ease.OutSine).OnUpdate(() =>
            {
                explosionLight.intensity = val * oriVal;
            }).OnComplete(() =>
            {
                explosionEffect.gameObject.SetActive(false);
                explosionLight.intensity = oriVal;

                lineLength = 0;
                centerPos = Vector3.zero;
            });
            explosionSound.volume = Singleton<AudioManager>.Instance().GetSoundVolume() / laserExplosionCount;
            // No explosion sound when the recorded target is named Edge.
            if (hitTarget != null && hitTarget.name != "Edge")
            {
                explosionSound.Play();
            }
        }
        chargeEffect.SetActive(false);

        Singleton<AudioManager>.Instance().StopSoundFadeOut(shootSound, 0.75f);
    }

    private void EnableDisappear(Vector3 lineCenter, float lineLength)
    {
        disappearEffect.GetComponent<UnityEngine.VFX.VisualEffect>().SetVector3("CenterPos", lineCenter);
        disappearEffect.GetComponent<UnityEngine.VFX.VisualEffect>().SetFloat("BoxSize", lineLength);
        disappearEffect.SetActive(true);
    }

    public void EnableCharge()//每次加数字时调用，不包括主界面加数字
    {
        // Ignored while the turn is being calculated or a preview is shown.
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate || Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculateEnd || Singleton<PreviewManager>.Instance().isPreviewing)
        {
            return;
        }

        startPos = GetStartPos();
        if (shipController.isDead)
        {
            chargeEffect.SetActive(false);
            RefreshCannonMaterial(false);
            return;
        }
        // A dead ship or a line with zero power shows no charge and resets the cannon material to
        // 0.
        if (GetLineTotal() == 0)
        {
            chargeEffect.SetActive(false);
            RefreshCannonMaterial(false);
            return;
        }

        RefreshSize();
        chargeEffect.transform.localScale = effectScale;
        // Uses the level that RefreshSize has just stored, so RefreshSize must come first.
        RefreshCannonMaterial(true);
        if (!chargeEffect.activeSelf)
        {
            chargeEffect.SetActive(true);
        }
        chargeEffect.transform.position = startPos;
    }

    #region Cannon Material

    // 使用 val = 数字/10 范围为 [0,1]
    private void RefreshCannonMaterialValue(float val)
    {
        modController.SetCannonSpriteMaterial(line, val);
    }
    private float GetCannonMaterialVal()
    {
        return modController.GetCannonSpriteMaterialVal(line);
    }

    private void RefreshCannonMaterial(bool open = false)
    {
        if (open)
        {
            // For example, level 3 gives 0.3; levels above 10 give values above 1.
            modController.SetCannonSpriteMaterial(line, currentTotalLV / 10f);
        }
        else
        {
            modController.SetCannonSpriteMaterial(line, 0f);
        }
    }

    #endregion

    #region 颜色+形状变化
    int currentTotalLV;
    ShipModController modController;
    private float initLaserWidth;
    /// <summary>
    /// Maps the power level to a multiplier used for both laser width and effect scale; for
    /// example, level 4 gives 1.7, and any level of 10 or above falls into the last case and gives
    /// 2.2.
    /// </summary>
    private void RefreshSize()
    {
        currentTotalLV = GetLineTotallevel();
        switch (currentTotalLV)
        {
            case 0:
                laserWidth = initLaserWidth * 0.6f;
                effectScale = Vector3.one * 0.6f;
                break;
            case 1:
                laserWidth = initLaserWidth * 0.9f;
                effectScale = Vector3.one * 0.9f;
                break;
            case 2:
                laserWidth = initLaserWidth * 1.2f;
                effectScale = Vector3.one * 1.2f;
                break;
            case 3:
                laserWidth = initLaserWidth * 1.5f;
                effectScale = Vector3.one * 1.5f;
                break;
            case 4:
                laserWidth = initLaserWidth * 1.7f;
                effectScale = Vector3.one * 1.7f;
                break;
            case 5:
                laserWidth = initLaserWidth * 1.8f;
                effectScale = Vector3.one * 1.8f;
                break;
            case 6:
            case 7:
                laserWidth = initLaserWidth * 2f;
                effectScale = Vector3.one * 2f;
                break;
            case 8:
            case 9:
                laserWidth = initLaserWidth * 2.1f;
                effectScale = Vector3.one * 2.1f;
                break;
            case 10:
            default:
                laserWidth = initLaserWidth * 2.2f;
                effectScale = Vector3.one * 2.2f;
                break;
        }
    }
    #endregion

    private Vector3 GetStartPos()
    {
        // With the Init offsets, a player start point is x + 0.2 (-0.6 + 0.4 = -0.2 subtracted),
        // and an enemy one is x - 0.2 (0.6 - 0.4 = 0.2 subtracted), so the beam begins slightly
        // ahead in its firing direction.
        return transform.position - new Vector3(co.offset.x * 2f + 4f * offset, 0f, 0f);
    }
}
