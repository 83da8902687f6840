/*
 * Shows the scrolling scenery behind the ship and plays the warp jump between scenes. Each
 * background or battleground is loaded once, parented to the camera, and cached by its full
 * resource path; only the current one is active, and its lightColor tints the global light.
 * WarpBegin hides and blocks the UI, then drives post-processing, camera size, camera shake and
 * the ship for warpTime. The WarpOver coroutine then swaps in the background for the current
 * wanted phase and reverses the ship. After twice warpEndTime it restores the UI and runs the
 * stored callback. Init must run first, since every camera use goes through the field it sets.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.VFX;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using DG.Tweening.Core;
using Utils;
using Tool.Database;

public class BackgroundManager : Singleton<BackgroundManager>
{
    /// <summary>
    /// Created on first enable and afterwards only switched through its "Open" flag, never
    /// destroyed here.
    /// </summary>
    VisualEffect normalShipFly;
    /// <summary>
    /// Loaded on the first warp, then reactivated and reused on later warps.
    /// </summary>
    VisualEffect warp;
    /// <summary>
    /// A fresh instance per warp: ShipToWarp creates it and ShipToWarpEnd destroys it when its
    /// colour tween ends.
    /// </summary>
    GameObject warpShield;
    /// <summary>
    /// Kept so WarpOver can run it once the transition ends; a second WarpBegin before then
    /// replaces it.
    /// </summary>
    UnityAction callback;

    /// <summary>
    /// The single active background, or null when none is shown; WarpBegin calls StartWarp on it
    /// without a check, so a background must be loaded before warping.
    /// </summary>
    ParallaxScrollingController currentBackgroundController;

    Camera camera;
    public void Init()
    {
        camera = Camera.main;
    }

    #region Warp
    //出发前往
    float warpTime = 5f;
    /// <summary>
    /// Length of the exit phase; WarpOver waits twice this after the background swap before
    /// releasing the UI.
    /// </summary>
    float warpEndTime = 0.5f;
    /// <summary>
    /// Passing start as true pins the warp sound to variant 1 instead of a random one.
    /// </summary>
    public void WarpBegin(UnityAction callback, bool start = false)
    {
        Singleton<UIManager>.Instance().HidePanels(this, new string[]{ FilePath.bannerPanel, FilePath.inventoryPanel });
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.commonTips);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.commonTipsCenter);
        Singleton<UIManager>.Instance().HideAllPanel(this);

        SetNormalFlyDisable();

        // The full-screen block panel stays up until WarpOver hides it, so input is held for the
        // whole jump.
        Singleton<UIManager>.Instance().ShowPanel<BlockPanel>(FilePath.blockAllPanel, UI_Layer.Overlay);

        this.callback = callback;
        if (warp == null)
        {
            warp = Singleton<ResourcesManager>.Instance().LoadResNoCache<GameObject>(FilePath.warpEffect).GetComponent<VisualEffect>();
        }
        warp.gameObject.SetActive(true);
        warp.transform.position = new Vector3(0, Define.shipOrigin.y + 0.5f, 0);

        // Started here so its warpTime wait lines up with the entry tweens below.
        Singleton<MonoManager>.Instance().StartCoroutine(WarpOver());

        //屏幕震动 重力透镜效果 扭曲效果 色彩分离
        Volume m = Define.volume;
        // The profile must contain all four overrides; the out values are used without null
        // checks.
        m.profile.TryGet<ChromaticAberration>(out ChromaticAberration ch);

        m.profile.TryGet<LensDistortion>(out LensDistortion td);

        m.profile.TryGet<Bloom>(out Bloom bl);
        float blBase = bl.intensity.value;

        m.profile.TryGet<SplitToning>(out SplitToning st);
        // The parameter reference is captured so both tweens write the same balance, which starts
        // each warp at -100.
        ClampedFloatParameter st_balance = st.balance;
        st_balance.value = -100;

        int value = UtilsClass.SystemRandom(1, 4);
        if (start) value = 1;
        // Music is changed temporarily here and set back to GetMusicVolume() when the exit tween
        // finishes.
        Singleton<AudioManager>.Instance().ChangeBackgroundMusicValueTemp(0, 5);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "warp_update" + value, false);

        float val = 0;
        // When val is 1 the camera size is exactly 6.4; with a base size of 5 the offset is 1.4,
        // so halfway (val 0.5) the size is 5.7.
        float cameraOffset = 6.4f - Define.CameraSize();
        DOTween.To(() => val, (end) => val = end, 1f, warpTime).SetEase(Ease.InSine).OnUpdate(() =>
        {
            camera.orthographicSize = Define.CameraSize() + cameraOffset * val;
            ch.intensity.value = val * 0.2f;
            td.intensity.value = val * -0.1f;
            bl.intensity.value = blBase + val * 3f;
            // Balance holds at -100 for most of the climb, then rises quickly: val 0.9 gives 0 and
            // val 1 gives 100.
            if (val > 0.8f)
            {
                st_balance.value = -100f + (val - 0.8f) * 1000;
            }
        }).OnComplete(
        () =>{
            // Exit phase: val falls from 1 to 0 over warpEndTime, and balance runs from -100 + 300
            // = 200 at the start down to -100.
            DOTween.To(() => val, (end) => val = end, 0, warpEndTime).SetEase(Ease.OutCirc).OnUpdate(() =>
            {
                camera.orthographicSize = Define.CameraSize() + cameraOffset * val;
                ch.intensity.value = val * 0.2f;
                td.intensity.value = val * -0.1f;
                bl.intensity.value = blBase + val * 3;
                st_balance.value = -100 + val * 300;
            }).OnComplete(() =>
            {
                // Final values are set exactly, so easing leftovers do not carry into the next
                // scene.
                st_balance.value = -100;
                camera.orthographicSize = Define.CameraSize();
                Singleton<AudioManager>.Instance().ChangeBackgroundMusicValueTemp(Singleton<AudioManager>.Instance().GetMusicVolume(), 1, 2f);
            });
        });
        // The shake starts 0.8 s late and lasts warpTime, so it outlasts the entry tween by 0.8 s.
        camera.transform.DOShakePosition(warpTime, 0.15f, 25, 90f, false, false).SetEase(Ease.InSine).SetDelay(0.8f);


        // The background's own warp animation gets the same duration as the volume tween.
        currentBackgroundController.StartWarp(warpTime);
        ShipToWarp();
    }

    /// <summary>
    /// The shield is attached as a child of the ship at local (3, 0.45). Its colour power rises
    /// from 1 to 6 and its alpha from 0 to 1 over 90% of warpTime. The ship squashes and drifts to
    /// x = -3, then jumps forward to x = 1 in the last 0.1 s.
    /// </summary>
    void ShipToWarp()
    {
        warpShield = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.warpShieldEffect);
        warpShield.transform.SetParent(ShipRefitController.shipRefitController.transform, false);
        warpShield.transform.localPosition = new Vector3(3, 0.45f, 0);
        SpriteRenderer spriteRenderer = warpShield.GetComponent<SpriteRenderer>();
        float val = 1f;
        DOTween.To(() => val, (end) => val = end, 6f, warpTime * 0.9f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            spriteRenderer.material.SetFloat("_ColorPower", val);
        });
        float alpha = 0f;
        DOTween.To(() => alpha, (end) => alpha = end, 1f, warpTime * 0.9f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
            // _AlphaAdd runs from -1 to 1 as alpha runs from 0 to 1.
            spriteRenderer.material.SetFloat("_AlphaAdd", -1f + alpha * 2);
        });
        ShipRefitController.shipRefitController.transform.DOScale(new Vector3(1.1f, 0.9f, 1f), warpTime).SetEase(Ease.InCubic);
        ShipRefitController.shipRefitController.transform.DOMove(new Vector3(-3, 0f, 0), warpTime - 0.1f).SetEase(Ease.OutSine).
            OnComplete(() => ShipRefitController.shipRefitController.transform.DOMove(new Vector3(1, 0f, 0), 0.1f).SetEase(Ease.OutCubic));
        ShipRefitController.shipRefitController.shipRefitVisual.shipMod.SetJetBaseScale(new Vector3(1f, 2f, 1f), warpTime, Ease.OutSine);
        ShipRefitController.shipRefitController.shipRefitVisual.shipMod.SetMovingTrail(false);
    }
    /// <summary>
    /// Reverses ShipToWarp and depends on the warpShield it created. Colour power falls from 6 to 1
    /// over 0.5 s, then the shield is destroyed. Alpha fades out in 0.4 s, and the ship returns to
    /// shipOrigin over 1 s.
    /// </summary>
    void ShipToWarpEnd()
    {
        float val = 6;
        SpriteRenderer spriteRenderer = warpShield.GetComponent<SpriteRenderer>();
        DOTween.To(() => val, (end) => val = end, 1f, warpEndTime).SetEase(Ease.Linear).OnUpdate(() =>
        {
            spriteRenderer.material.SetFloat("_ColorPower", val);
        }).OnComplete(()=> Object.Destroy(warpShield));
        float alpha = 1f;
        DOTween.To(() => alpha, (end) => alpha = end, 0f, warpEndTime * 0.8f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
        });
        ShipRefitController.shipRefitController.transform.DOScale(Vector3.one, warpEndTime).SetEase(Ease.OutCubic);
        ShipRefitController.shipRefitController.transform.DOMove(Define.shipOrigin, warpEndTime * 2f).SetEase(Ease.OutCubic);
        ShipRefitController.shipRefitController.shipRefitVisual.shipMod.SetJetBaseScaleToOrigion(warpEndTime, Ease.OutCubic);
        ShipRefitController.shipRefitController.shipRefitVisual.shipMod.SetMovingTrail(true);

    }

    /// <summary>
    /// With the defaults, at 5 s the background is swapped, the ship starts returning and a 0.5 s
    /// shake begins after a 0.5 s delay; at 6 s the UI comes back and the callback runs.
    /// </summary>
    IEnumerator WarpOver()
    {
        yield return StaticTool.WaitForSeconds(warpTime);
        camera.transform.DOShakePosition(warpEndTime, 0.1f, 30).SetEase(Ease.OutCubic).SetDelay(0.5f);
        // The next background comes from the reward data of the current wanted phase.
        DataReward dataReward = DataRewardManager.Instance().GetDataByPhase(Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.GetCurrentPhase());
        WarpOverLoadBackground(dataReward.BackgroundPath, true);
        ShipToWarpEnd();
        yield return StaticTool.WaitForSeconds(warpEndTime*2);
        Singleton<UIManager>.Instance().HidePanel(FilePath.blockAllPanel);
        SetNormalFlyEnable();
        Singleton<UIManager>.Instance().ShowAllPanel(this);

        callback?.Invoke();
    }
    /// <summary>
    /// Unlike LoadBackground, this destroys every cached background and empties the cache. An empty
    /// path leaves the scene with no background. With warp set, the new background plays SwitchWarp
    /// over 0.375 s.
    /// </summary>
    public void WarpOverLoadBackground(string path,bool warp=false)
    {
        SetNormalFlyEnable();
        foreach (var background in backgroundDic)
        {
            Object.Destroy(background.Value.gameObject);
        }
        backgroundDic.Clear();
        // Cleared because its object was destroyed in the loop above.
        currentBackgroundController = null;
        if (string.IsNullOrEmpty(path)) return;
        LoadBackgounrdCommon(FilePath.background + path);
        if (warp)
        {
            currentBackgroundController.SwitchWarp(warpEndTime*0.75f);
        }
    }
    #endregion Warp


    /// <summary>
    /// Keys include the background or battleground prefix, so a background and a battleground with
    /// the same name are separate entries.
    /// </summary>
    Dictionary<string, ParallaxScrollingController> backgroundDic = new Dictionary<string, ParallaxScrollingController>();
    public void LoadBackground(string path, bool warp = false)
    {
        SetNormalFlyEnable();
        HideBackgroundCommon();

        // An empty path leaves nothing shown and the light white, but the star effect stays on.
        if (string.IsNullOrEmpty(path)) return;
        LoadBackgounrdCommon(FilePath.background + path);

        if (warp)
        {
            currentBackgroundController.SwitchWarp(warpEndTime*0.75f);
        }
    }
    public void HideBackground()
    {
        HideBackgroundCommon();
        SetNormalFlyDisable();

    }

    /// <summary>
    /// Unlike LoadBackground there is no empty-path check, and the star effect is turned off.
    /// </summary>
    public void LoadBattleground(string path)
    {
        SetNormalFlyDisable();
        HideBackgroundCommon();
        LoadBackgounrdCommon(FilePath.battleground + path);
    }

    /// <summary>
    /// The previous background is only deactivated, not destroyed. A cache hit reactivates the
    /// stored instance. A miss loads a new instance, parents it to the camera so it moves with the
    /// view, and caches it. Both paths copy its lightColor to the global light.
    /// </summary>
    public void LoadBackgounrdCommon(string path)
    {
        if(currentBackgroundController != null)
        {
            currentBackgroundController.gameObject.SetActive(false);
            currentBackgroundController = null;
        }

        if (backgroundDic.ContainsKey(path)) 
        {
            backgroundDic[path].gameObject.SetActive(true);
            currentBackgroundController = backgroundDic[path];
            Define.globalLight.color = currentBackgroundController.lightColor;
            return;
        };

        currentBackgroundController = Singleton<ResourcesManager>.Instance().LoadResNoCache<GameObject>(path).GetComponent<ParallaxScrollingController>();
        currentBackgroundController.transform.SetParent(camera.transform);
        currentBackgroundController.transform.localScale = Vector3.one;
        backgroundDic.Add(path, currentBackgroundController);
        Define.globalLight.color = currentBackgroundController.lightColor;
    }
    /// <summary>
    /// The background stays in the cache for later reuse; the light resets to white only if
    /// something was shown.
    /// </summary>
    public void HideBackgroundCommon()
    {
        if (currentBackgroundController != null)
        {
            currentBackgroundController.gameObject.SetActive(false);
            currentBackgroundController = null;
            Define.globalLight.color = Color.white;
        }
    }
    /// <summary>
    /// Destroys the object and resets the light, but leaves its cache entry in place.
    /// </summary>
    public void DestroyCurrentBackgroundCommnon()
    {
        if (currentBackgroundController != null)
        {
            Object.Destroy(currentBackgroundController.gameObject);
            currentBackgroundController = null;
            Define.globalLight.color = Color.white;
        }
    }



    /// <summary>
    /// The first call places a new instance at the camera's height and leaves its flag as the
    /// prefab sets it; later calls set "Open" to true.
    /// </summary>
    void SetNormalFlyEnable()
    {
        if (normalShipFly == null)
        {
            normalShipFly = Singleton<ResourcesManager>.Instance().LoadResNoCache<GameObject>(FilePath.normalFlyStar).GetComponent<VisualEffect>();
            normalShipFly.transform.position = new Vector3(0, camera.transform.position.y, 0);
            normalShipFly.transform.localScale = Vector3.one;
        }
        else
        {
            normalShipFly.SetBool("Open", true);
        }


    }
    /// <summary>
    /// Does nothing if the effect was never created.
    /// </summary>
    void SetNormalFlyDisable()
    {
        if (normalShipFly != null)
        {
            normalShipFly.SetBool("Open", false);
        }
    }
}
