/*
 * Builds and runs the game's UI: a persistent event system, a root canvas with five stacked layer
 * parents, camera-attached and world-space roots, a registry of panels keyed by name, and helpers
 * for floating text, image pulses and visual effects. The constructor loads every base prefab, so
 * it must finish before any panel call. ShowPanel and its variants load each panel prefab once
 * under the chosen layer and store it in panelDic, and later calls reuse that instance. Hide/show
 * calls record hidden panels per caller key in hidePanels so the same caller can restore exactly
 * those panels. Floating text is taken from and returned to PoolManager, while image and VFX
 * effects are loaded and then destroyed on a timer or when a tween completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;
using UnityEngine.VFX;
using Lean.Localization;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
/// <summary>
/// 管理所有的UI面板
///以层级进行管理
///需要注意的问题
/// 要注意的是，ui层级管理里面实际上没有ui面板没有层级,只是用位置来实现的了层级不同显示不同
///  每次显示面板，如果创建新面板，都会把新创建出来的面板放到对应层的最后，所以最后显示的面板越面向玩家，
/// </summary>
public class UIManager : Singleton<UIManager>
{

    #region 父节点对象
    //5个层级的父对象
    private Transform bottom;
    private Transform middle;
    private Transform top;
    private Transform system;
    private Transform overlay;//顶层，永远显示层
    #endregion
    /// <summary>
    /// Canvas component of the root prefab; its worldCamera is set to mainCamera in the
    /// constructor.
    /// </summary>
    Canvas mainCanvas;

    public RectTransform canvas;

    public CanvasScaler canvaScaler;

    /// <summary>
    /// Loaded in the constructor and parented under the main camera, so it moves with the camera;
    /// its first child becomes powerRoot.
    /// </summary>
    public RectTransform worldSpaceRootByCamera;

    /// <summary>
    /// Parent for the pooled floating-text objects created by CreateFlow and the CreateTextFlow
    /// methods.
    /// </summary>
    public RectTransform worldSpaceCanvas;

    public RectTransform powerRoot;

    public Camera mainCamera;

    public PlayerInput input;
    public InputSystemUIInputModule uiInput;

    public GamepadIconsContainter gamepadIconsContainter;

    /// <summary>
    /// Order matters: the layer lookups below need the Root prefab, the camera root needs
    /// mainCamera, and the tips panel preload needs the Overlay layer and panelDic. Field
    /// initializers such as canvasGroups run before this body, so adding to them here is valid.
    /// </summary>
    public UIManager()
    {
        GameObject obj = ResourcesManager.Instance().Load<GameObject>("UI/Base/EventSystem");
        input = obj.GetComponent<PlayerInput>();
        uiInput = obj.GetComponent<InputSystemUIInputModule>();
        gamepadIconsContainter = obj.GetComponent<GamepadIconsContainter>();
        GameObject.DontDestroyOnLoad(obj);


        obj = ResourcesManager.Instance().Load<GameObject>("UI/Base/Root");
        canvas = obj.transform as RectTransform;
        canvaScaler = canvas.GetComponent<CanvasScaler>();
        mainCanvas = canvas.GetComponent<Canvas>();
        // mainCamera has no value yet at this point, so it falls back to Camera.main; if no camera
        // is tagged main, the worldCamera assignment and SetParent below have no camera to use.
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
        mainCanvas.worldCamera = mainCamera;
        mainCanvas.sortingLayerName = "UI";

        GameObject.DontDestroyOnLoad(obj);
        //找到各个部分
        bottom = canvas.Find("Bottom");
        bottom.GetComponent<Canvas>().sortingLayerName = "UI";
        canvasGroups.Add(bottom.GetComponent<CanvasGroup>());

        middle = canvas.Find("Middle");
        middle.GetComponent<Canvas>().sortingLayerName = "UI";
        canvasGroups.Add(middle.GetComponent<CanvasGroup>());

        top = canvas.Find("Top");
        top.GetComponent<Canvas>().sortingLayerName = "UI";
        canvasGroups.Add(top.GetComponent<CanvasGroup>());

        system = canvas.Find("System");
        system.GetComponent<Canvas>().sortingLayerName = "UI";
        canvasGroups.Add(system.GetComponent<CanvasGroup>());

        overlay = canvas.Find("Overlay");
        overlay.GetComponent<Canvas>().sortingLayerName = "UI";
        canvasGroups.Add(overlay.GetComponent<CanvasGroup>());

        obj = ResourcesManager.Instance().Load<GameObject>("UI/Base/WorldSpaceRootByCamera");
        worldSpaceRootByCamera = obj.transform as RectTransform;
        // Passing false keeps the prefab's local position, rotation and scale relative to the
        // camera instead of preserving its world placement.
        worldSpaceRootByCamera.SetParent(mainCamera.transform, false);
        powerRoot = worldSpaceRootByCamera.GetChild(0) as RectTransform;
        worldSpaceRootByCamera.name = "WorldSpaceRootByCamera";

        obj = ResourcesManager.Instance().Load<GameObject>("UI/Base/WorldSpaceRoot");
        worldSpaceCanvas = obj.transform as RectTransform;
        GameObject.DontDestroyOnLoad(obj);
        // Preloads the tips panel into Overlay so later ShowTips calls reuse the registered
        // instance instead of loading it.
        ShowPanel<TipsPanelBasePanel>(FilePath.tipsPanelBasePanel, UI_Layer.Overlay);
        SetCameraSize();
    }

    /// <summary>
    /// Sets the orthographic size from Define.CameraSize; this has an effect only when the camera
    /// uses orthographic projection.
    /// </summary>
    public void SetCameraSize()
    {
        mainCamera.orthographicSize = Define.CameraSize();
    }

    /// <summary>
    /// Rebuilds layout for the whole root canvas right away, so sizes are correct within the same
    /// frame instead of at the next layout pass.
    /// </summary>
    public void RefreshCanvas()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(canvas);
    }

    #region 对外的主要方法
    /// <summary>
    /// Returns null for any value outside the five handled layers.
    /// </summary>
    public Transform GetLayerFather(UI_Layer layer)
    {
        switch (layer)
        {
            case UI_Layer.Bottom:
                return bottom;
            case UI_Layer.Middle:
                return middle;
            case UI_Layer.Top:
                return top;
            case UI_Layer.System:
                return system;
            case UI_Layer.Overlay:
                return overlay;
        }

        return null;
    }
    /// <summary>
    /// Scans every registered panel; IsChildOf also matches nested descendants, not only direct
    /// children. A panel without a CanvasGroup adds a null entry.
    /// </summary>
    public List<CanvasGroup> GetLayerFatherBasePanelsCanvasGroup(UI_Layer layer)
    {
        List<CanvasGroup> result = new List<CanvasGroup>();
        var father = GetLayerFather(layer);
        foreach (var item in panelDic)
        {
            if (item.Value.transform.IsChildOf(father))
            {
                result.Add(item.Value.GetComponent<CanvasGroup>());
            }
        }
        return result;
    }
    /// <summary>
    /// 显示面板
    /// </summary>
    public void ShowPanel<T>(string path, UI_Layer layer = UI_Layer.Middle, UnityAction<T> callBack = null, bool forceNew = false) where T : BasePanel
    {
        // The dictionary key comes from the path, so two paths that give the same name share one
        // panel.
        string panelName = FilePath.GetNameWithPath(path);

        // The panel is already loaded: callBack runs before Show, matching the order used for a
        // newly loaded panel, and no second copy is created.
        if (panelDic.ContainsKey(panelName))
        {
            callBack?.Invoke(panelDic[panelName] as T);
            panelDic[panelName].Show();
            return;
        }

        // panelCache holds names whose load is under way; a repeat request for the same name
        // during that load is dropped silently instead of creating a duplicate.
        if (panelCache.Contains(panelName))
        {
            return;
        }
        panelCache.Add(panelName);

        //不存在，就去加载这个面板，把它设置到父节点下
        T panel = ResourcesManager.Instance().Load<GameObject>(path, GetLayerFather(layer)).GetComponent<T>();

        if (panel == null)
        {
            Debug.LogError(path);
        }

        if (!panelDic.ContainsKey(panelName))
        {
            panelDic.Add(panelName, panel);
        }

        // The name is removed from the cache once it is in panelDic, so later requests take the
        // reuse branch above.
        panelCache.Remove(panelName);

        //显示面板之前做的事情
        callBack?.Invoke(panel);

        //主动调用显示方法
        panel.Show();
    }

    /// <summary>
    ///  强制创建
    /// </summary>
    public void ShowPanelForceNew<T>(string path, UI_Layer layer = UI_Layer.Middle, UnityAction<T> callBack = null, string panelName = null) where T : BasePanel
    {
        // Called without a name, the key comes from the path; recursive calls pass a suffixed
        // name. For example "Tips" becomes "Tips1", then "Tips11", adding a "1" on each retry
        // until a free or reusable key is found.
        panelName ??= FilePath.GetNameWithPath(path);

        if (panelDic.ContainsKey(panelName))
        {
            // An instance that is currently shown is in use, so a new copy is created under the
            // next suffixed name.
            if (panelDic[panelName].show)
            {
                ShowPanelForceNew(path, layer, callBack, panelName + 1.ToString());
                return;
            }
            else
            {
                // A hidden instance still listed in some hidePanels entry will be restored later
                // by ShowAllPanel, so it counts as taken and a new copy is made.
                foreach (var item in hidePanels)
                {
                    if (item.Value.Contains(panelDic[panelName]))
                    {
                        ShowPanelForceNew(path, layer, callBack, panelName + 1.ToString());
                        return;
                    }
                }

                // A hidden instance that no caller is waiting to restore is reused in place.
                callBack?.Invoke(panelDic[panelName] as T);
                panelDic[panelName].Show();
                return;
            }
        }


        // A load for this key is already under way, so this request moves on to the next suffixed
        // key instead of being dropped as ShowPanel would drop it.
        if (panelCache.Contains(panelName))
        {
            ShowPanelForceNew(path, layer, callBack, panelName + 1.ToString());
            return;
        }
        panelCache.Add(panelName);

        //不存在，就去加载这个面板，把它设置到父节点下
        T panel = ResourcesManager.Instance().Load<GameObject>(path, GetLayerFather(layer)).GetComponent<T>();

        if (panel == null)
        {
            Debug.LogError(path);
        }

        if (!panelDic.ContainsKey(panelName))
        {
            panelDic.Add(panelName, panel);
        }

        panelCache.Remove(panelName);

        //显示面板之前做的事情
        callBack?.Invoke(panel);

        //主动调用显示方法
        panel.Show();
    }


    /// <summary>
    /// Works like ShowPanel but runs one callback before Show and another after it, on both the
    /// reuse path and the load path; a duplicate request during a load is dropped.
    /// </summary>
    public void ShowPanelCallbackBeforeAndAftarShow<T>(string path, UI_Layer layer, UnityAction<T> callBackBefore, UnityAction<T> callBackAfter) where T : BasePanel
    {
        string panelName = FilePath.GetNameWithPath(path);

        if (panelDic.ContainsKey(panelName))
        {
            callBackBefore?.Invoke(panelDic[panelName] as T);
            panelDic[panelName].Show();
            callBackAfter?.Invoke(panelDic[panelName] as T);
            return;
        }

        if (panelCache.Contains(panelName))
        {
            return;
        }
        panelCache.Add(panelName);

        //不存在，就去加载这个面板，把它设置到父节点下
        T panel = ResourcesManager.Instance().Load<GameObject>(path, GetLayerFather(layer)).GetComponent<T>();
        panelCache.Remove(panelName);

        if (!panelDic.ContainsKey(panelName))
        {
            panelDic.Add(panelName, panel);
        }

        //显示面板之前做的事情
        callBackBefore?.Invoke(panel);

        //主动调用显示方法
        panel.Show();

        callBackAfter?.Invoke(panel);
    }



    /// <summary>
    /// Names that are not registered are ignored. Without animation this only toggles the
    /// GameObject and skips the panel's Show and Hide logic; with animation ShowAnim or HideAnim
    /// decides the visual change.
    /// </summary>
    public void ActivePanel(string panelPath, bool active, bool useAnim = false)
    {
        string panelName = FilePath.GetNameWithPath(panelPath);
        if (panelDic.ContainsKey(panelName))
        {
            if (!useAnim)
            {

                panelDic[panelName].gameObject.SetActive(active);
                return;
            }
            if (active)
            {
                panelDic[panelName].ShowAnim();
            }
            else
            {
                panelDic[panelName].HideAnim();
            }
        }
    }
    /// <summary>
    /// 隐藏面板
    /// </summary>
    public void HidePanelNoDestroy(string panelPath)
    {
        string panelName = FilePath.GetNameWithPath(panelPath);

        if (panelDic.ContainsKey(panelName))
        {
            panelDic[panelName].Hide();
        }

    }



    /// <summary>
    /// 隐藏面板
    /// </summary>
    public void HidePanel(string panelPath)
    {
        string panelName = FilePath.GetNameWithPath(panelPath);

        if (panelDic.ContainsKey(panelName))
        {
            panelDic[panelName].Hide();
            panelDic[panelName].OnDestroyHandly();
            GameObject.Destroy(panelDic[panelName].gameObject);
            panelDic.Remove(panelName);
        }

    }

    /// <summary>
    /// 得到面板
    /// </summary>
    public T GetPanel<T>(string panelPath) where T : BasePanel
    {
        string panelName = FilePath.GetNameWithPath(panelPath);

        if (panelDic.ContainsKey(panelName))
        {
            return panelDic[panelName] as T;
        }

        return default;
    }

    /// <summary>
    /// 获取所有面板通过类型
    /// </summary>
    public List<T> GetAllPanelWithType<T>() where T : BasePanel
    {
        List<T> result = new List<T>();

        foreach (var item in panelDic)
        {
            if (item.Value is T panel)
            {
                result.Add(panel);
            }
        }

        return result;
    }

    /// <summary>
    /// Uses activeInHierarchy, so the result is false when the panel or any of its parents is
    /// inactive, and also when the name is not registered.
    /// </summary>
    public bool GetPanelActiveStatus<T>(string panelPath)
    {
        string panelName = FilePath.GetNameWithPath(panelPath);

        if (panelDic.ContainsKey(panelName))
        {
            return panelDic[panelName].gameObject.activeInHierarchy;
        }
        return false;
    }

    /// <summary>
    /// 给控件添加自定义事件监听
    /// </summary>
    /// <param name="control">控件对象</param>
    /// <param name="type">事件类型</param>
    /// <param name="callBack">事件的响应函数</param>
    public static void AddCustomEventListener(UIBehaviour control, EventTriggerType type, UnityAction<BaseEventData> callBack)
    {
        EventTrigger trigger = control.GetComponent<EventTrigger>();

        if (trigger == null)
        {
            trigger = control.gameObject.AddComponent<EventTrigger>();
        }

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(callBack);

        trigger.triggers.Add(entry);

    }




    /// <summary>
    /// 创建核心信息面板
    /// </summary>
    public void CreateCoreInfo(string content)
    {
        InventoryPanel invPanel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        if (invPanel != null && invPanel.gameObject.activeSelf)
        {
            invPanel.CreateCoreInfo(content);
        }
    }

    /// <summary>
    /// 创建核心信息面板
    /// </summary>
    public void CreateBattleCoreInfo(string content)
    {
        BattlePanel panel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);
        if (panel != null && panel.gameObject.activeSelf)
        {
            panel.CreateBattleCoreInfo(content);
        }
    }


    #region 播放字体流动动画
    /// <summary>
    /// Takes a pooled text object, places it at worldPosition and moves it along dir. With the
    /// defaults and dir (0,1,0), it rises 2.025 to 2.475 units over 1.5 s, starts fading at 1.125
    /// s, is fully transparent at 1.5 s and then returns to the pool.
    /// </summary>
    public void CreateFlow(string content, string flowPath, Vector3 worldPosition, Vector3 dir, float dirMul = 2.25f, float time = 1.5f, float delayMul = 0.75f, Ease ease = Ease.OutQuart)
    {
        Singleton<PoolManager>.Instance().LoadGameObject(flowPath, (text) =>
        {
            text.transform.localScale = Vector3.one;
            text.transform.position = worldPosition;
            // SetParent with true keeps the world position just assigned while moving the object
            // under the world-space canvas.
            text.transform.SetParent(worldSpaceCanvas.transform, true);
            TextMeshPro textShow = text.GetComponent<TextMeshPro>();
            textShow.text = content;
            textShow.color = Color.white;
            // A random factor between 0.9 and 1.1 varies how far each text travels, so texts
            // spawned together do not overlap exactly.
            float ran = Utils.UtilsClass.SystemRandom(0.9f, 1.1f) * dirMul;
            text.transform.DOMove(text.transform.position + (dir * ran), time).SetEase(ease);
            textShow.DOColor(RareColor.alphaZero, time * 0.25f).SetEase(Ease.InCubic).SetDelay(time * delayMul).OnComplete(() =>
            {
                Singleton<PoolManager>.Instance().SaveGameObject(flowPath, text);
            });
        });
    }

    /// <summary>
    /// Shows a localized popup: content is used as a translation key, not as display text. The
    /// object starts at half scale, reaches full scale within 40% of time, and fades over the
    /// second half.
    /// </summary>
    public void CreateTextFlow(string content, Vector3 worldPosition, float time, Transform follow = null)
    {
        Singleton<PoolManager>.Instance().LoadGameObject(FilePath.textFlow, (text) =>
        {
            text.transform.localScale = Vector3.one / 2;
            text.transform.position = worldPosition;
            text.transform.SetParent(worldSpaceCanvas.transform, true);
            TextMeshPro textShow = text.GetComponent<TextMeshPro>();
            var tras = text.GetComponent<LeanLocalizedTextMeshPro>();
            tras.enabled = true;
            tras.TranslationName = content;
            textShow.color = Color.white;
            float last = 0;
            // Tweens a dummy float from 0 to time over time seconds; it changes no visible value
            // and serves as a timer whose OnUpdate moves the text onto follow every frame while it
            // is set.
            DOTween.To(delegate
            {
                return last;
            }, (end) => { last = end; }, time, time).OnUpdate(() =>
            {
                if (follow != null)
                {
                    text.transform.position = follow.position;
                }
            }).OnComplete(() =>
            {
                Singleton<PoolManager>.Instance().SaveGameObject(FilePath.textFlow, text);
            });

            text.transform.DOScale(Vector3.one, time * 0.4f).SetEase(Ease.OutQuint);
            textShow.DOColor(RareColor.alphaZero, time * 0.5f).SetDelay(time * 0.5f).OnComplete(() =>
            {
                Singleton<PoolManager>.Instance().SaveGameObject(FilePath.textFlow, text);
            });
        });
    }

    /// <summary>
    /// The same popup as the overload above, but content is shown as raw text with the localization
    /// component disabled; the bool only selects this overload and is not read.
    /// </summary>
    public void CreateTextFlow(bool translated, string content, Vector3 worldPosition, float time, Transform follow = null)
    {
        Singleton<PoolManager>.Instance().LoadGameObject(FilePath.textFlow, (text) =>
        {
            text.transform.localScale = Vector3.one / 2;
            text.transform.position = worldPosition;
            text.transform.SetParent(worldSpaceCanvas.transform, true);
            TextMeshPro textShow = text.GetComponent<TextMeshPro>();
            var tras = text.GetComponent<LeanLocalizedTextMeshPro>();
            // Disabling the component matters because pooled objects can come back from the
            // localized overload with it still enabled, and it could then replace the text.
            tras.enabled = false;
            textShow.text = content;
            textShow.color = Color.white;
            float last = 0;
            DOTween.To(delegate
            {
                return last;
            }, (end) => { last = end; }, time, time).OnUpdate(() =>
            {
                if (follow != null)
                {
                    text.transform.position = follow.position;
                }
            }).OnComplete(() =>
            {
                Singleton<PoolManager>.Instance().SaveGameObject(FilePath.textFlow, text);
            });

            text.transform.DOScale(Vector3.one, time * 0.4f).SetEase(Ease.OutQuint);
            textShow.DOColor(RareColor.alphaZero, time * 0.5f).SetDelay(time * 0.5f).OnComplete(() =>
            {
                Singleton<PoolManager>.Instance().SaveGameObject(FilePath.textFlow, text);
            });
        });
    }

    /// <summary>
    /// Identical to the localized CreateTextFlow except that it uses and returns objects from the
    /// textFlowSpecial pool.
    /// </summary>
    public void CreateTextFlowSpecial(string content, Vector3 worldPosition, float time, Transform follow = null)
    {
        Singleton<PoolManager>.Instance().LoadGameObject(FilePath.textFlowSpecial, (text) =>
        {
            text.transform.localScale = Vector3.one / 2;
            text.transform.position = worldPosition;
            text.transform.SetParent(worldSpaceCanvas.transform, true);
            TextMeshPro textShow = text.GetComponent<TextMeshPro>();
            var tras = text.GetComponent<LeanLocalizedTextMeshPro>();
            tras.enabled = true;
            tras.TranslationName = content;
            textShow.color = Color.white;
            float last = 0;
            DOTween.To(delegate
            {
                return last;
            }, (end) => { last = end; }, time, time).OnUpdate(() =>
            {
                if (follow != null)
                {
                    text.transform.position = follow.position;
                }
            }).OnComplete(() =>
            {
                Singleton<PoolManager>.Instance().SaveGameObject(FilePath.textFlowSpecial, text);
            });

            text.transform.DOScale(Vector3.one, time * 0.4f).SetEase(Ease.OutQuint);
            textShow.DOColor(RareColor.alphaZero, time * 0.5f).SetDelay(time * 0.5f).OnComplete(() =>
            {
                Singleton<PoolManager>.Instance().SaveGameObject(FilePath.textFlowSpecial, text);
            });
        });
    }

    /// <summary>
    /// Identical to the raw-text CreateTextFlow except that it uses the textFlowSpecial pool.
    /// </summary>
    public void CreateTextFlowSpecial(bool translated, string content, Vector3 worldPosition, float time, Transform follow = null)
    {
        Singleton<PoolManager>.Instance().LoadGameObject(FilePath.textFlowSpecial, (text) =>
        {
            text.transform.localScale = Vector3.one / 2;
            text.transform.position = worldPosition;
            text.transform.SetParent(worldSpaceCanvas.transform, true);
            TextMeshPro textShow = text.GetComponent<TextMeshPro>();
            var tras = text.GetComponent<LeanLocalizedTextMeshPro>();
            tras.enabled = false;
            textShow.text = content;
            textShow.color = Color.white;
            float last = 0;
            DOTween.To(delegate
            {
                return last;
            }, (end) => { last = end; }, time, time).OnUpdate(() =>
            {
                if (follow != null)
                {
                    text.transform.position = follow.position;
                }
            }).OnComplete(() =>
            {
                Singleton<PoolManager>.Instance().SaveGameObject(FilePath.textFlowSpecial, text);
            });

            text.transform.DOScale(Vector3.one, time * 0.4f).SetEase(Ease.OutQuint);
            textShow.DOColor(RareColor.alphaZero, time * 0.5f).SetDelay(time * 0.5f).OnComplete(() =>
            {
                Singleton<PoolManager>.Instance().SaveGameObject(FilePath.textFlowSpecial, text);
            });
        });
    }
    #endregion

    /// <summary>
    /// Converts screen pixels to canvas units along the axis the scaler matches. Any match value
    /// other than exactly 1 uses width: with reference width 1920 on a 3840-pixel screen the result
    /// is 0.5.
    /// </summary>
    public float GetCanvasScale()
    {
        if (canvaScaler.matchWidthOrHeight != 1)
        {
            return canvaScaler.referenceResolution.x / Screen.width;
        }
        else
        {
            return canvaScaler.referenceResolution.y / Screen.height;
        }
    }

    /// <summary>
    /// Turns the panel on first so its RectTransform can be measured, then builds a screen-sized
    /// rect centred on the origin. On 1920x1080 with scale 1 that is (-960,-540,1920,1080). The
    /// rect is scaled into canvas units and the panel's parent is used as the reference space.
    /// </summary>
    public bool UIAreaLimit(BasePanel panel)
    {
        panel.gameObject.SetActive(true);
        // Screen.width / 2 is integer division, so an odd width such as 1921 gives an offset of
        // 960.
        var rect = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
        var scale = GetCanvasScale();
        rect = new Rect(rect.x * scale, rect.y * scale, rect.width * scale, rect.height * scale);
        return Utils.UtilsClass.UIAreaLimit(panel.GetComponent<RectTransform>(), rect, panel.transform.parent);
    }

    /// <summary>
    /// The same bounds check as above, but the caller gives the reference transform and the panel's
    /// active state is left unchanged.
    /// </summary>
    public bool UIAreaLimit(BasePanel panel, Transform root)
    {
        var rect = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
        var scale = GetCanvasScale();
        rect = new Rect(rect.x * scale, rect.y * scale, rect.width * scale, rect.height * scale);
        return Utils.UtilsClass.UIAreaLimit(panel.GetComponent<RectTransform>(), rect, root);
    }

    /// <summary>
    /// Runs as a coroutine and waits three end-of-frame steps so layout has settled before
    /// measuring; the panel may be destroyed in that time, hence the null check.
    /// </summary>
    public IEnumerator UIAreaLimitWaitForFrame(BasePanel panel)
    {
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        if (panel != null)
        {
            var rect = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
            var scale = GetCanvasScale();
            rect = new Rect(rect.x * scale, rect.y * scale, rect.width * scale, rect.height * scale);
            Utils.UtilsClass.UIAreaLimit(panel.GetComponent<RectTransform>(), rect, panel.transform.parent);
        }
    }
    public void ShowTips(string title)
    {
        ShowPanel<TipsPanelBasePanel>(FilePath.tipsPanelBasePanel,
            UI_Layer.Overlay, (panel) =>
            {
                panel.InitTipsPanel(title);
            });
    }

    /// <summary>
    /// Every ShowTips overload reuses the single tips panel in Overlay and sets its text through
    /// the callback before Show.
    /// </summary>
    public void ShowTips(string title, string des = null)
    {
        ShowPanel<TipsPanelBasePanel>(FilePath.tipsPanelBasePanel,
           UI_Layer.Overlay, (panel) =>
           {
               panel.InitTipsPanel(title, des);
           });
    }
    /// <summary>
    /// When des is null the two-argument InitTipsPanel is called, so the panel gets no description
    /// text.
    /// </summary>
    public void ShowTips(bool tranlasted, string title, string des = null)
    {
        ShowPanel<TipsPanelBasePanel>(FilePath.tipsPanelBasePanel,
            UI_Layer.Overlay, (panel) =>
            {
                if (des != null)
                {
                    panel.InitTipsPanel(tranlasted, title, des);
                }
                else
                {
                    panel.InitTipsPanel(tranlasted, title);
                }
            });
    }

    #endregion

    #region 按层级进行隐藏打开操作
    /// <summary>
    /// Filled by the constructor in layer order Bottom, Middle, Top, System, Overlay.
    /// </summary>
    public List<CanvasGroup> canvasGroups = new List<CanvasGroup>();
    /// <summary>
    /// 隐藏面板
    /// </summary>
    public Dictionary<object, List<BasePanel>> hidePanels = new Dictionary<object, List<BasePanel>>();
    /// <summary>
    /// Names whose prefab load is under way, used to stop duplicate loads of the same name.
    /// </summary>
    List<string> panelCache = new List<string>();
    /// <summary>
    /// Every loaded panel by name; ShowPanelForceNew copies use suffixed names.
    /// </summary>
    public Dictionary<string, BasePanel> panelDic = new Dictionary<string, BasePanel>();

    /// <summary>
    /// Scratch copy filled by ClearAllPanel before it visits each panel.
    /// </summary>
    Dictionary<string, BasePanel> saveClearPanelDic = new Dictionary<string, BasePanel>();
    /// <summary>
    /// 清除隐藏面板缓存
    /// </summary>
    public void ClearHidePanels()
    {
        hidePanels.Clear();
    }
    /// <summary>
    /// 清除所有的面板
    /// </summary>
    public void ClearAllPanel()
    {
        ClearHidePanels();
        saveClearPanelDic.Clear();
        // The loop runs over a copy, so changes to panelDic made inside HideImmediately or
        // ClearData do not break the enumeration.
        foreach (var item in panelDic)
        {
            saveClearPanelDic.Add(item.Key, item.Value);
        }
        foreach (var item in saveClearPanelDic)
        {
            if (item.Value.show && !(item.Value is LoadPanel))
            {
                item.Value.HideImmediately();
            }
            item.Value.ClearData();
        }
    }

    /// <summary>
    /// 隐藏所有，除了一些固定需要挂着的东西
    /// </summary>
    /// <param name="target"></param>
    /// <param name="except"></param>
    public void HideAllPanel(object target, BasePanel except = null)
    {
        if (!hidePanels.ContainsKey(target))
        {
            hidePanels.Add(target, new List<BasePanel>());
        }
        foreach (var item in panelDic)
        {
            if (item.Value.show && item.Value is not IHideIgnore && item.Value != except && !hidePanels[target].Contains(item.Value))
            {
                hidePanels[target].Add(item.Value);
                item.Value.Hide();
            }
        }
    }

    /// <summary>
    /// 全部显示
    /// </summary>
    public void ShowAllPanel(object target)
    {
        if (target == null)
        {
            return;
        }
        if (CheckPanelInHideDicValues(target)) { return; }
        ShowTargetAllPanel(target);
    }

    /// <summary>
    /// Panels destroyed since being hidden are skipped because they are no longer values in
    /// panelDic; the key is then removed, so a second call restores nothing.
    /// </summary>
    public void ShowTargetAllPanel(object target)
    {
        if (!hidePanels.ContainsKey(target)) { return; }
        foreach (var item in hidePanels[target])
        {
            if (item != null && panelDic.ContainsValue(item))
            {
                item.Show();
            }

        }
        hidePanels.Remove(target);
    }

    /// <summary>
    /// 隐藏指定面板
    /// </summary>
    public void HidePanels(object target, params string[] panels)
    {
        if (!hidePanels.ContainsKey(target))
        {
            hidePanels.Add(target, new List<BasePanel>());
        }
        foreach (var item in panels)
        {
            string panelName = FilePath.GetNameWithPath(item);

            if (panelDic.ContainsKey(panelName) && !hidePanels[target].Contains(panelDic[panelName]) && panelDic[panelName].show)
            {
                hidePanels[target].Add(panelDic[panelName]);
                panelDic[panelName].Hide();
            }
        }
    }
    /// <summary>
    /// 隐藏指定面板
    /// </summary>
    public void HidePanelsImmediately(object target, params string[] panels)
    {
        if (!hidePanels.ContainsKey(target))
        {
            hidePanels.Add(target, new List<BasePanel>());
        }
        foreach (var item in panels)
        {
            string panelName = FilePath.GetNameWithPath(item);

            if (panelDic.ContainsKey(panelName) && !hidePanels[target].Contains(panelDic[panelName]) && panelDic[panelName].show)
            {
                hidePanels[target].Add(panelDic[panelName]);
                panelDic[panelName].HideImmediately();
            }
        }
    }
    /// <summary>
    /// Returns true when target appears as a hidden panel in the list of any other key; its own key
    /// is not checked.
    /// </summary>
    public bool CheckPanelInHideDicValues(object target)
    {
        foreach (var item in hidePanels)
        {
            if (item.Key != target)
            {
                foreach (var item2 in item.Value)
                {
                    if ((object)item2 == target)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    #endregion
    /// <summary>
    /// Raycasts every UI raycaster at the given screen position and reports whether anything was
    /// hit. It needs an active EventSystem.
    /// </summary>
    public bool IsPointerOverGameObject(Vector2 screenPosition)
    {

        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(screenPosition.x, screenPosition.y);

        List<RaycastResult> list = new List<RaycastResult>();

        EventSystem.current.RaycastAll(eventData, list);

        return list.Count > 0;
    }

    /// <summary>
    /// Pops a text by setting it to scale times its size and tweening back to one. It starts only
    /// when the scale is exactly one, so a pop already under way is not restarted. OnKill puts the
    /// scale back to one if the tween is killed early.
    /// </summary>
    public Tween TextEffectIn(GameObject textGameObject, float scale = 2, float time = 0.5f)
    {
        if (textGameObject == null)
        {
            return null;
        }
        if (textGameObject.transform.localScale != Vector3.one) { return null; }
        textGameObject.transform.DOKill();
        textGameObject.transform.localScale = Vector3.one * scale;
        return textGameObject.transform.DOScale(Vector3.one, time).OnKill(() =>
        {
            if (textGameObject != null)
            {
                textGameObject.transform.localScale = Vector3.one;
            }
        });

    }

    /// <summary>
    /// The same pop as TextEffectIn for an image, with a fixed duration of 0.5 s.
    /// </summary>
    public Tween ImageEffectIn(Image effect, float scale = 2)
    {
        if (effect == null)
        {
            return null;
        }
        if (effect.transform.localScale != Vector3.one) { return null; }
        effect.transform.DOKill();
        effect.transform.localScale = Vector3.one * scale;
        return effect.transform.DOScale(Vector3.one, 0.5f).OnKill(() =>
        {
            if (effect != null)
            {
                effect.transform.localScale = Vector3.one;
            }
        });

    }

    /// <summary>
    /// 产生多次特效
    /// </summary>
    public async void ImageEffectTimes(Image effect, float scale = 2, float time = 0.5f, float times = 5, float interval = 0.2f, Action callback = null)
    {
        for (int i = 0; i < times; i++)
        {
            ImageEffect(effect, scale, time);

            await System.Threading.Tasks.Task.Delay((int)(interval * 1000));
        }
        callback?.Invoke();
    }

    /// <summary>
    /// Places a copy of the image on top of it that grows to scale and fades to zero alpha over
    /// time; the copy is destroyed when the scale tween completes.
    /// </summary>
    public void ImageEffect(Image effect, float scale = 2, float time = 0.5f)
    {
        if (effect == null)
        {
            return;
        }
        Image imageEffect = CreateEffect(effect.transform, effect.sprite, effect.color);
        Tween color = imageEffect.DOColor(new Color(effect.color.r, effect.color.g, effect.color.b, 0), time);
        imageEffect.transform.DOScale(Vector3.one * scale, time).OnComplete(() =>
        {
            UnityEngine.Object.Destroy(imageEffect.gameObject);
        });
        AddTweenToEffect(imageEffect.gameObject, color);
    }

    /// <summary>
    /// The same pulse for a Selectable, taking its sprite from the target image and its color from
    /// the normal state of its color block.
    /// </summary>
    public void ImageEffect(Selectable effect, float scale = 2, float time = 0.5f)
    {
        if (effect == null)
        {
            return;
        }
        Image imageEffect = CreateEffect(effect.transform, effect.image.sprite, effect.colors.normalColor);
        Tween color = imageEffect.DOColor(new Color(effect.colors.normalColor.r, effect.colors.normalColor.g, effect.colors.normalColor.b, 0), time);
        imageEffect.transform.DOScale(Vector3.one * scale, time).OnComplete(() =>
        {
            UnityEngine.Object.Destroy(imageEffect.gameObject);
        });
        AddTweenToEffect(imageEffect.gameObject, color);
    }

    /// <summary>
    /// 产生循环特效
    /// </summary>
    public Image ImageLoopEffect(Image effect, float scale = 2, float time = 0.5f, LoopType loopType = LoopType.Restart)
    {
        Image imageEffect = CreateEffect(effect.transform, effect.sprite, effect.color);
        Tween color = imageEffect.DOColor(new Color(effect.color.r, effect.color.g, effect.color.b, 0), time).SetLoops(-1, loopType);
        imageEffect.transform.DOScale(Vector3.one * scale, time).SetLoops(-1, loopType);
        AddTweenToEffect(imageEffect.gameObject, color);
        return imageEffect;
    }

    /// <summary>
    /// Loads the effect prefab, takes the source sprite and color, and parents it under baseTran
    /// with local placement kept and scale reset to one, so it starts exactly over the source.
    /// </summary>
    private Image CreateEffect(Transform baseTran, Sprite sprite, Color initColor)
    {
        Image imageEffect = ResourcesManager.Instance().Load<GameObject>(FilePath.imageEffect).GetComponent<Image>();
        imageEffect.sprite = sprite;
        imageEffect.color = initColor;
        imageEffect.transform.SetParent(baseTran, false);
        imageEffect.transform.localScale = Vector3.one;
        return imageEffect;
    }

    /// <summary>
    /// Registers the tweens with the effect's DotweenDestroyKiller when the prefab has one; without
    /// that component the tweens are not registered anywhere.
    /// </summary>
    private void AddTweenToEffect(GameObject target, params Tween[] tweens)
    {
        DotweenDestroyKiller killer = target.GetComponent<DotweenDestroyKiller>();
        if (killer != null)
        {
            foreach (var item in tweens)
            {
                killer.AddTween(item);
            }
        }
    }

    /// <summary>
    /// Camera x and y with z fixed at 0, giving the point at the screen centre on the 2D play
    /// plane.
    /// </summary>
    public Vector3 GetCenterPos()
    {
        return new(mainCamera.transform.position.x, mainCamera.transform.position.y, 0);
    }

    /// <summary>
    /// Loads the effect from the effect folder, places it at pos and destroys it after lastTime
    /// seconds; holding the returned object past that time gives a destroyed object. A sound name
    /// is prefixed with the sound folder.
    /// </summary>
    public GameObject VFXEffect(string effectName, Vector3 pos, float lastTime, string sound = null)
    {
        var objEffect = ResourcesManager.Instance().Load<GameObject>(FilePath.effect + effectName);
        objEffect.transform.position = pos;
        UnityEngine.Object.Destroy(objEffect, lastTime);

        if (sound != null)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
        }
        return objEffect;
    }

    /// <summary>
    /// SetParent keeps the world position, so localPos is assigned afterwards to place the effect
    /// relative to father.
    /// </summary>
    public GameObject VFXEffect(string effectName, Transform father, Vector3 localPos, float lastTime, string sound = null)
    {
        var objEffect = ResourcesManager.Instance().Load<GameObject>(FilePath.effect + effectName);
        objEffect.transform.SetParent(father);
        objEffect.transform.localPosition = localPos;
        UnityEngine.Object.Destroy(objEffect, lastTime);

        if (sound != null)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
        }
        return objEffect;
    }

    /// <summary>
    /// Loads from the UI effect folder and returns its VisualEffect, which is null when the prefab
    /// has none; the object is destroyed after lastTime, 3 s by default.
    /// </summary>
    public VisualEffect VFXUIEffect(string effectName, Vector3 pos, float lastTime = 3, string sound = null)
    {
        var objEffect = ResourcesManager.Instance().Load<GameObject>(FilePath.uiEffect + effectName);
        objEffect.transform.position = pos;
        UnityEngine.Object.Destroy(objEffect, lastTime);

        if (sound != null)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
        }
        return objEffect.GetComponent<VisualEffect>();
    }

    /// <summary>
    /// Picks a screen point in the middle 40% of each axis (on a 1920-wide screen, x from 576 to
    /// 1344), converts it with the main camera and sets z to 0.
    /// </summary>
    public GameObject ScreenEffectRandomPos(string effectName, float lastTime = 3, string sound = null)
    {
        var objEffect = ResourcesManager.Instance().Load<GameObject>(FilePath.uiEffect + effectName);
        float x = Utils.UtilsClass.SystemRandom(Screen.width * 0.3f, Screen.width * 0.7f);
        float y = Utils.UtilsClass.SystemRandom(Screen.height * 0.3f, Screen.height * 0.7f);
        var pos = mainCamera.ScreenToWorldPoint(new Vector3(x, y, 0));
        pos = new Vector3(pos.x, pos.y, 0);
        objEffect.transform.position = pos;
        UnityEngine.Object.Destroy(objEffect, lastTime);

        if (sound != null)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
        }
        return objEffect;
    }

    /// <summary>
    /// Offsets the effect from center by up to one world unit on x and y, and sets z to 0 whatever
    /// the z of center.
    /// </summary>
    public GameObject ScreenEffectRandomPosByCenter(Vector3 center, string effectName, float lastTime, string sound = null)
    {
        var objEffect = ResourcesManager.Instance().Load<GameObject>(FilePath.uiEffect + effectName);
        float x = Utils.UtilsClass.SystemRandom(-1f, 1f);
        float y = Utils.UtilsClass.SystemRandom(-1f, 1f);
        var pos = center + new Vector3(x, y, 0);
        pos = new Vector3(pos.x, pos.y, 0);
        objEffect.transform.position = pos;
        UnityEngine.Object.Destroy(objEffect, lastTime);

        if (sound != null)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
        }
        return objEffect;
    }
}
