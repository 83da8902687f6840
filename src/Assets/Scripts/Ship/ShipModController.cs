/*
 * Drives the visual effects of one ship. Awake finds the particle child groups, records each jet
 * VisualEffect's starting BaseScale and gives every cannon sprite its own copy of the material.
 * InitLaser stores the ShipController that the laser, power-effect, cannon-material and shadow
 * code read, builds the lasers, and subscribes to unit power changes; OnDestroy removes that
 * subscription. ChangeLaser rebuilds one LaserController per mount point and keeps that list, so
 * the power-change effect can fly a pooled effect to the matching laser's charge point. Jet tweens
 * interpolate from the recorded base scales, and the move-preview shadows are loaded the first
 * time they are used.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.U2D;
using UnityEngine.VFX;

/// <summary>
/// 飞船Mod 管理各种特效的启动
/// </summary>
public class ShipModController : MonoBehaviour
{
    /// <summary>
    /// Mount points for the lasers. ChangeLaser creates one laser per entry at that entry's world
    /// position, so an index here is also a laser index.
    /// </summary>
    public List<GameObject> laserPos = new List<GameObject>();

    /// <summary>
    /// Template only: Awake gives each cannon sprite a new Material built from it.
    /// </summary>
    public Material cannonSpriteMaterial;
    public List<SpriteRenderer> laserCannonSprite = new List<SpriteRenderer>();
    /// <summary>
    /// Set in Awake from whether laserCannonSprite has any entries; both cannon-material methods
    /// return early when it is false.
    /// </summary>
    private bool hasSpriteCannon;

    /// <summary>
    /// InitLaser passes this to ChangeLaser; when it is null, the default player or enemy laser
    /// resource is loaded instead.
    /// </summary>
    public GameObject laserPrefab;
    public Transform particle; //父节点

    /// <summary>
    /// When unset, Awake looks for a child named ShipSpriteCenter and then falls back to the first
    /// child; the move shadows are loaded under it.
    /// </summary>
    public Transform shipSpriteCenter; //精灵父节点

    public Transform jetFather;
    public Transform breathLightFather;
    public Transform movingTrailFather;
    public Transform movingTrailSpotFather;

    private ShipController shipController;

    /// <summary>
    /// jets and jetsBaseScales are filled together in Awake, so index i in one matches index i in
    /// the other.
    /// </summary>
    private List<VisualEffect> jets = new List<VisualEffect>();
    private List<Vector3> jetsBaseScales = new List<Vector3>();
    /// <summary>
    /// After ChangeLaser this refers to shipController.laserControllers; the power-change effect
    /// indexes it by a unit's coor.y.
    /// </summary>
    private List<LaserController> lasers = new List<LaserController>();

    #region Monobehavior

    private void Awake()
    {
        // Each group is looked up by child name only when the Inspector left it unset. Jet, trail
        // and light groups are searched under particle.
        if (particle == null)
        {
            particle = transform.Find("Particle");
        }

        if (jetFather == null)
        {
            jetFather = particle.Find("Jet");
        }

        if (movingTrailFather == null)
        {
            movingTrailFather = particle.Find("MovingTrail");
        }

        if (movingTrailSpotFather == null)
        {
            movingTrailSpotFather = particle.Find("MovingTrailSpot");
        }

        if (breathLightFather == null)
        {
            breathLightFather = particle.Find("BreathingLights");
        }

        if (shipSpriteCenter == null)
        {
            shipSpriteCenter = transform.Find("ShipSpriteCenter");
        }


        // Second fallback: when no child is named ShipSpriteCenter, the first child is used.
        if (shipSpriteCenter == null)
        {
            shipSpriteCenter = transform.GetChild(0);
        }


        if (jetFather != null)
        {
            // Base scales are read once here, and both jet tweens compute every frame relative to
            // these values.
            jets = jetFather.GetComponentsInChildren<VisualEffect>().ToList();
            foreach (var i in jets)
            {
                jetsBaseScales.Add(i.GetVector3("BaseScale"));
            }
        }


        if (laserCannonSprite.Count == 0)
        {
            hasSpriteCannon = false;
        }
        else
        {
            hasSpriteCannon = true;
            foreach (var i in laserCannonSprite)
            {
                // One material per renderer, so setting _Process on one cannon does not change the
                // others or the shared template.
                i.material = new Material(cannonSpriteMaterial);
            }
        }
    }


    /// <summary>
    /// Removes the listener that InitLaser added.
    /// </summary>
    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, int>(
            EventName.shipUnitTotalPowerChange, ShipUnitPowerChangeEffect);
    }

    #endregion


    #region 激光操作

    /// <summary>
    /// Stores the controller, builds the lasers from laserPrefab, then listens for unit power
    /// changes. It has to run before the other laser, effect and shadow methods, which read
    /// shipController.
    /// </summary>
    public void InitLaser(ShipController shipController)
    {
        this.shipController = shipController;
        ChangeLaser(laserPrefab);

        Singleton<EventCenter>.Instance()
            .AddEventListener<ShipUnitController, int>(EventName.shipUnitTotalPowerChange,
                ShipUnitPowerChangeEffect);
    }

    /// <summary>
    /// 改变原来飞机的激光
    /// </summary>
    /// <param name="laserPrefab"></param>
    public void ChangeLaser(GameObject laserPrefab)
    {
        // Old lasers are destroyed and the list is cleared before rebuilding, so the list ends
        // with exactly laserPos.Count entries in mount order.
        foreach (var i in shipController.laserControllers)
        {
            Destroy(i.gameObject);
        }

        shipController.laserControllers.Clear();
        for (int index = 0; index < laserPos.Count; index++)
        {
            LaserController newLaserController;
            // A null prefab picks the default resource by side: the player laser when playerflag
            // is true, the enemy laser otherwise.
            if (laserPrefab == null)
            {
                if (shipController.playerflag)
                {
                    newLaserController = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.laserPlayer)
                        .GetComponent<LaserController>();
                }
                else
                {
                    newLaserController = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.laserEnemy)
                        .GetComponent<LaserController>();
                }
            }
            else
            {
                newLaserController = Instantiate(laserPrefab).GetComponent<LaserController>();
            }

            // The laser is parented to the ship and moved to its mount's world position. The loop
            // index passed to Init matches the mount index.
            newLaserController.transform.SetParent(shipController.transform);
            newLaserController.transform.position = laserPos[index].transform.position;
            newLaserController.Init(shipController.playerflag, shipController, index);
            shipController.laserControllers.Add(newLaserController);
        }

        lasers = shipController.laserControllers;
    }

    /// <summary>
    /// Adds offset to the laser's current local x rather than setting it. For example, two calls
    /// with 0.5 move it 1 unit in total.
    /// </summary>
    public void SetLaserPos(int index, float offset)
    {
        shipController.laserControllers[index].transform.localPosition += new Vector3(offset, 0, 0);
    }

    #endregion

    #region 喷气

    /// <summary>
    /// Tweens every jet from its recorded base toward base times targetScaleTimes on x and y,
    /// leaving z unchanged. For example, a base of (1,2,3) with times (2,0.5,9) gives a target of
    /// (2,1,3) and an offset of (1,-1,0).
    /// </summary>
    public void SetJetBaseScale(Vector3 targetScaleTimes, float time, Ease ease = Ease.Linear)
    {
        // t runs from 0 to 1, and each update sets BaseScale to base + offset*t, so the tween
        // always starts from the recorded base, not from the jet's current scale.
        float t = 0;
        List<Vector3> offsets = new List<Vector3>();
        for (int i = 0; i < jets.Count; i++)
        {
            offsets.Add(new Vector3(jetsBaseScales[i].x * targetScaleTimes.x,
                jetsBaseScales[i].y * targetScaleTimes.y, jetsBaseScales[i].z) - jetsBaseScales[i]);
        }

        DOTween.To(() => t, end => t = end, 1, time)
            .SetEase(ease)
            .OnUpdate(() =>
            {
                for (int i = 0; i < jets.Count; i++)
                {
                    jets[i].SetVector3("BaseScale",
                        offsets[i] * t + jetsBaseScales[i]);
                }
            });
    }

    /// <summary>
    /// Reads each jet's current BaseScale and tweens t from 1 to 0, so each jet moves from wherever
    /// it is now back to its recorded base.
    /// </summary>
    public void SetJetBaseScaleToOrigion(float time, Ease ease = Ease.Linear)
    {
        float t = 1;
        List<Vector3> offsets = new List<Vector3>();
        for (int i = 0; i < jets.Count; i++)
        {
            var temp = jets[i].GetVector3("BaseScale");
            offsets.Add(temp - jetsBaseScales[i]);
        }

        DOTween.To(() => t, end => t = end, 0, time)
            .SetEase(ease)
            .OnUpdate(() =>
            {
                for (int i = 0; i < jets.Count; i++)
                {
                    jets[i].SetVector3("BaseScale",
                        offsets[i] * t + jetsBaseScales[i]);
                }
            });
    }

    #endregion


    #region 特效

    /// <summary>
    /// Runs for every shipUnitTotalPowerChange event. It ignores units of the other side, and any
    /// event once the battle is over or the turn status is BattleEnd.
    /// </summary>
    public void ShipUnitPowerChangeEffect(ShipUnitController shipUnitController, int num)
    {
        if (shipUnitController.shipController.playerflag != shipController.playerflag)
        {
            return;
        }

        if (Singleton<BattleManager>.Instance().battleOver)
        {
            return;
        }

        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.BattleEnd)
        {
            return;
        }

        //生成特效表现
        string fileName = lasers[shipUnitController.coor.y].slotFlyingInEffectString;
        // The pooled object arrives in a callback. The null checks skip it if the unit has been
        // destroyed by then or nothing was loaded.
        Singleton<PoolManager>.Instance()
            .LoadGameObject(FilePath.loadSlotFlying + fileName,
                (obj) =>
                {
                    if (shipUnitController == null || obj == null)
                    {
                        return;
                    }

                    obj.transform.position = shipUnitController.transform.position;
                    // The effect follows the laser's charge effect, gets the pool path it was
                    // loaded from, and spawns num particles.
                    obj.GetComponent<Effect_Follow>().Init(lasers[shipUnitController.coor.y].chargeEffect.transform);
                    obj.GetComponent<ActiveFalseByTimeForPool>().Init(FilePath.loadSlotFlying + fileName);
                    obj.GetComponent<VisualEffect>().SetInt("SpawnCount", num);
                });
    }

    /// <summary>
    /// Hides the breathing-light group and also deactivates every entry in its lights and
    /// nobreathLight collections.
    /// </summary>
    public void DisableLight()
    {
        breathLightFather.gameObject.SetActive(false);
        foreach (var i in breathLightFather.GetComponent<Effect_BreathingLights>().lights)
        {
            i.gameObject.SetActive(false);
        }

        foreach (var i in breathLightFather.GetComponent<Effect_BreathingLights>().nobreathLight)
        {
            i.gameObject.SetActive(false);
        }
    }

    public Transform GetMovingTrailFater()
    {
        return movingTrailFather;
    }

    //火焰拖尾
    public void SetMovingTrail(bool open)
    {
        // Ships without a trail group skip this.
        if (movingTrailFather == null)
        {
            return;
        }

        // GetComponentsInChildren leaves out inactive children by default, so only trails that are
        // currently active receive Open.
        foreach (var i in movingTrailFather.GetComponentsInChildren<VisualEffect>())
        {
            i.SetBool("Open", open);
        }
    }

    #endregion

    /// <summary>
    /// Sets _Process on one cannon's material, capped at 3.5 with no lower bound. The call is
    /// ignored for a dead ship, when there are no cannon sprites, when the index is at or past the
    /// count, or when the renderer is missing.
    /// </summary>
    public void SetCannonSpriteMaterial(int index, float val)
    {
        if (shipController.isDead)
        {
            return;
        }

        if (!hasSpriteCannon)
        {
            return;
        }

        if (laserCannonSprite.Count <= index)
        {
            return;
        }

        var spriteRenderer = laserCannonSprite[index];

        if (spriteRenderer == null)
        {
            return;
        }

        if (val > 3.5f)
        {
            val = 3.5f;
        }

        spriteRenderer.material.SetFloat("_Process", val);
    }

    /// <summary>
    /// Reports 0 in each case where SetCannonSpriteMaterial would have no target. Unlike the
    /// setter, it does not check whether the ship is dead.
    /// </summary>
    public float GetCannonSpriteMaterialVal(int index)
    {
        if (!hasSpriteCannon)
        {
            return 0;
        }

        if (laserCannonSprite.Count <= index)
        {
            return 0;
        }

        var spriteRenderer = laserCannonSprite[index];

        if (spriteRenderer == null)
        {
            return 0;
        }

        return spriteRenderer.material.GetFloat("_Process");
    }

    #region 移动预览阴影

    /// <summary>
    /// Both shadows stay null until the first ClearMoveShadowTween call creates them.
    /// </summary>
    protected SpriteRenderer moveUpShadow;
    protected SpriteRenderer moveDownShadow;
    /// <summary>
    /// The loaded prefab's color is the visible shadow color; the copy with alpha set to 0 is the
    /// hidden color.
    /// </summary>
    protected Color moveShadowColor;
    protected Color moveShadowColorAlphaZero;

    protected Tween moveUpShadowTween;
    protected Tween moveDownShadowTween;


    /// <summary>
    /// First resets both shadows, creating them if needed. Then the shadow on the side of y slides
    /// y units along local up and fades to the visible color over 0.2s; a y of 0 only resets.
    /// </summary>
    public void MoveShadowByDir(int y)
    {
        ClearMoveShadowTween();
        if (y > 0)
        {
            moveUpShadow.transform.DOKill();
            moveUpShadow.gameObject.SetActive(true);
            moveUpShadow.transform.DOLocalMove(Vector3.up * (float) y, 0.2f)
                .SetEase(Ease.OutCubic);
            moveUpShadowTween = moveUpShadow.DOColor(moveShadowColor, 0.2f);
        }
        else if (y < 0)
        {
            moveDownShadow.transform.DOKill();
            moveDownShadow.gameObject.SetActive(true);
            moveDownShadow.transform.DOLocalMove(Vector3.up * (float) y, 0.2f)
                .SetEase(Ease.OutCubic);
            moveDownShadowTween = moveDownShadow.DOColor(moveShadowColor, 0.2f);
        }
    }

    public void ClearMoveShadowTween()
    {
        // On first use, both shadow prefabs are loaded under shipSpriteCenter, given the ship's
        // sprite, and used to capture the visible color.
        if (moveUpShadow == null || moveDownShadow == null)
        {
            var moveUpShadow1 = Singleton<ResourcesManager>.Instance()
                .Load<GameObject>(FilePath.moveUpShadow, shipSpriteCenter).GetComponent<DotweenDestroyKiller>();
            var moveDownShadow1 = Singleton<ResourcesManager>.Instance()
                .Load<GameObject>(FilePath.moveDownShadow, shipSpriteCenter).GetComponent<DotweenDestroyKiller>();
            moveUpShadow = moveUpShadow1.GetComponent<SpriteRenderer>();
            moveDownShadow = moveDownShadow1.GetComponent<SpriteRenderer>();
            SetMovePreviewSprite();
            moveShadowColor = moveUpShadow.GetComponent<SpriteRenderer>().color;
            moveShadowColorAlphaZero = new Color(moveShadowColor.r, moveShadowColor.g, moveShadowColor.b, 0);

            moveUpShadow1.AddTween(moveUpShadowTween);
            moveDownShadow1.AddTween(moveDownShadowTween);
        }

        // Kills the running color and move tweens so a new move cannot fight an old one.
        moveUpShadowTween?.Kill();
        moveDownShadowTween?.Kill();
        moveUpShadow.transform.DOKill();
        moveDownShadow.transform.DOKill();


        // Only a shadow that has moved away from zero is tweened back over 0.1s and then
        // deactivated when the tween completes.
        if (moveUpShadow.transform.localPosition != Vector3.zero)
        {
            moveUpShadow.transform.DOLocalMove(Vector3.zero, 0.1f)
                .SetEase(Ease.OutCubic)
                .OnComplete(() => { moveUpShadow.gameObject.SetActive(false); });
        }

        if (moveDownShadow.transform.localPosition != Vector3.zero)
        {
            moveDownShadow.transform.DOLocalMove(Vector3.zero, 0.1f)
                .SetEase(Ease.OutCubic)
                .OnComplete(() => { moveDownShadow.gameObject.SetActive(false); });
        }

        if (moveUpShadow.color != moveShadowColor)
        {
            moveUpShadowTween = moveUpShadow.DOColor(moveShadowColorAlphaZero, 0.1f);
        }

        if (moveDownShadow.color != moveShadowColor)
        {
            moveDownShadowTween = moveDownShadow.DOColor(moveShadowColorAlphaZero, 0.1f);
        }
    }

    /// <summary>
    /// Gets the image name from the player or enemy data table, chosen by playerflag, with the
    /// controller cast to match. That sprite is loaded for both shadows; a null name keeps the
    /// prefab sprites.
    /// </summary>
    protected virtual void SetMovePreviewSprite()
    {
        string imageName = null;
        if (shipController.playerflag)
        {
            imageName = DataShipManager.Instance().GetDataByID((shipController as PlayerShipController).shipData.dataID)
                .Image;
        }
        else
        {
            imageName = DataEnemyShipManager.Instance()
                .GetDataByID((shipController as EnemyShipController).shipData.dataID).Image;
        }

        if (imageName == null)
            return;
        var movePreviewSprite =
            Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteWanted + imageName);
        moveUpShadow.sprite = movePreviewSprite;
        moveDownShadow.sprite = movePreviewSprite;
    }

    #endregion
}
