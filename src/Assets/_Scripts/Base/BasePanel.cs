/*
 * Base class for UI panels. On Awake it indexes descendant UI components by GameObject name into
 * controllerDic and wires Button, Toggle, Slider and TMP_Dropdown events to virtual handlers that
 * receive that name. It also collects child BaseUIAnim components and makes sure a CanvasGroup
 * exists. Show and Hide play those animations. The panel is registered with UIControllerManager
 * for selection once showing has finished, and unregistered as hiding starts. The show flag is the
 * shared state that lets the delayed callbacks ShowAnimEnd and AnimOverHide drop out when the
 * panel was toggled again mid-animation. Static helpers raycast a world position through the
 * EventSystem to test or trigger UI hits.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Tween = DG.Tweening.Tween;
using UnityEngine.Events;

public class BasePanel : MonoBehaviour
{
    /// <summary>
    /// Awake replaces this with every BaseUIAnim on this object and its active descendants, so
    /// entries assigned in the Inspector are discarded.
    /// </summary>
    public List<BaseUIAnim> UIAnims = new List<BaseUIAnim>();

    protected Tween tween;
    /// <summary>
    /// Keyed by GameObject name. One name can hold several components, either of different types on
    /// the same object or from objects sharing a name, kept in registration order.
    /// </summary>
    private Dictionary<string, List<UIBehaviour>> controllerDic = new Dictionary<string, List<UIBehaviour>>();

    /// <summary>
    /// True between Show and Hide; the delayed callbacks read it to decide whether their work still
    /// applies.
    /// </summary>
    public bool show;

    public CanvasGroup canvasGroup;

    /// <summary>
    /// The order of the calls below decides the list order for each name. For an object with both a
    /// Button and an Image, the Button comes first.
    /// </summary>
    protected virtual void Awake()
    {
        FindChildrenController<Button>();
        FindChildrenController<Image>();
        FindChildrenController<Text>();
        FindChildrenController<Toggle>();
        FindChildrenController<Slider>();
        FindChildrenController<ScrollRect>();
        FindChildrenController<InputField>();
        FindChildrenController<GridLayoutGroup>();
        FindChildrenController<VerticalLayoutGroup>();
        FindChildrenController<HorizontalLayoutGroup>();
        FindChildrenController<TMPro.TMP_InputField>();
        FindChildrenController<TMPro.TextMeshProUGUI>();
        FindChildrenController<TMPro.TextMeshPro>();
        FindChildrenController<TMPro.TMP_Dropdown>();
        UIAnims = GetComponentsInChildren<BaseUIAnim>().ToList();

        // The Inspector value wins, then an existing CanvasGroup on this object; a new one is
        // added only when neither exists.
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
    }

    /// <summary>
    ///显示
    ///descript:显示一些东西
    ///尤其是要及时更新panel的状态
    /// </summary>
    public virtual void Show()
    {
        // Set before the animation starts so that ShowAnimEnd, which checks it after its wait,
        // sees the panel as still shown.
        show = true;

        Singleton<UIControllerManager>.Instance().CheckAutoSelectable(this);
        ShowAnim();
    }

    public bool autoSelect = false;

    /// <summary>
    /// 显示界面动画
    /// </summary>
    public virtual void ShowAnim()
    {
        // Moves the panel to the end of its parent's children so it renders above its siblings.
        transform.SetAsLastSibling();
        //默认有CanvasGroup组件
        if (UIAnims.Count > 0)
        {
            gameObject.SetActive(true);
            // lastTime becomes the longest showDelay + time over animations with showAni set;
            // animations without it count as 0. Example: (0.2 + 0.3) and (0.1 + 0.6) give 0.7, so
            // the panel is registered for selection 0.7 s after showing starts.
            lastTime = 0f;
            for (int i = 0; i < UIAnims.Count; i++)
            {
                float delay = UIAnims[i].showAni ? UIAnims[i].showDelay + UIAnims[i].time : 0;
                if (delay > lastTime)
                {
                    lastTime = delay;
                }

                UIAnims[i].Show();
            }

            // StartCoroutine fails on an inactive object, so the wait is started only if the panel
            // is still active after the animations' Show calls.
            if (gameObject.activeSelf)
            {
                StartCoroutine(ShowAnimEnd());
            }
        }
        else
        {
            gameObject.SetActive(true);
            // With no animations the panel is registered for selection at once.
            Singleton<UIControllerManager>.Instance().SignInSelectableBasePanel(this);
        }
    }

    /// <summary>
    /// Shared between ShowAnim and ShowAnimEnd. The coroutine reads it when it starts, so a later
    /// ShowAnim call does not change a wait already in progress.
    /// </summary>
    private float lastTime;

    IEnumerator ShowAnimEnd()
    {
        yield return lastTime.WaitForSeconds();
        // Unity's overloaded null check is true once the object has been destroyed during the
        // wait.
        if (gameObject == null)
        {
            yield break;
        }

        // If Hide ran during the wait, the panel must not be registered as selectable.
        if (!show)
        {
            yield break;
        }

        Singleton<UIControllerManager>.Instance().SignInSelectableBasePanel(this);
    }

    /// <summary>
    ///隐藏
    /// </summary>
    public virtual void Hide()
    {
        // HideAnim runs before show is cleared because it uses show to choose the animated path;
        // clearing show first would skip the hide animations.
        Singleton<UIControllerManager>.Instance().SignOutSelectableBasePanel(this);
        HideAnim();
        show = false;
    }

    public void HideImmediately()
    {
        // Clearing show before calling Hide makes HideAnim take its non-animated branch, so the
        // panel is deactivated at once without playing hide animations.
        Singleton<UIControllerManager>.Instance().SignOutSelectableBasePanel(this);
        show = false;
        Hide();
    }

    public virtual void HideAnim()
    {
        if (show)
        {
            if (UIAnims.Count > 0)
            {
                // Longest hideDelay + time among animations with hideAni set. For example, 0.1 +
                // 0.4 and 0 give 0.5, so AnimOverHide runs 0.5 s later.
                float maxTime = 0;
                //默认有CanvasGroup组件
                for (int i = 0; i < UIAnims.Count; i++)
                {
                    var delay = UIAnims[i].hideAni ? UIAnims[i].hideDelay + UIAnims[i].time : 0;
                    UIAnims[i].Hide();
                    if (maxTime < delay)
                    {
                        maxTime = delay;
                    }
                }

                // Invoke looks the method up by its string name, so renaming AnimOverHide breaks
                // this call without a compiler error.
                Invoke("AnimOverHide", maxTime);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            // The panel is already marked hidden, so it is only deactivated if still active, with
            // no animation.
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    void AnimOverHide()
    {
        if (gameObject == null)
        {
            return;
        }

        // Show was called again while the hide animation played, so the panel stays active.
        if (show)
        {
            return;
        }

        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        OnDestroyHandly();
    }

    public virtual void OnDestroyHandly()
    {
        // Stops any tween a subclass stored in this field so it does not keep running after
        // destruction.
        if (tween != null)
        {
            tween.Kill();
        }

        Singleton<UIManager>.Instance().ShowTargetAllPanel(this);
    }

    /// <summary>
    /// 虚函数提供给继承类进行重写
    /// 使创建的panel继承自basepanel
    /// 重写onclick方法，可以对按钮所绑定的事件进行添加
    /// </summary>
    protected virtual void OnClick(string btnName)
    {
    }

    /// <summary>
    /// 虚函数提供给Toggle控制器改变状态时候的接口
    /// </summary>
    /// <param name="toggleName"></param>
    /// <param name="value"></param>
    protected virtual void OnValueChanged(string toggleName, bool value)
    {
    }

    protected virtual void OnSliderChanged(string sliderName, float value)
    {
    }

    protected virtual void OnDropDownChanged(string dropDownName, int value)
    {
    }

    /// <summary>
    /// 根据名字得到控件组件，用to关键字使得xx在不是这个类型的时候都返回null
    /// Tip：建议把控件的名字和控件类型延续到变量开头命名
    /// ！！！！！！注意存在返回值转换为Null的情况
    /// </summary>
    /// <typeparam name="T">控件类型</typeparam>
    /// <param name="controllerName">控件名字</param>
    /// <returns></returns>
    protected T GetController<T>(string controllerName)
        where T : UIBehaviour
    {
        // Returns the first component under the name that is of type T or a subclass. Returns null
        // when the name is unknown or nothing matches, for example when asking for a Slider under
        // a name that only holds a Text.
        if (controllerDic.ContainsKey(controllerName))
        {
            for (int i = 0; i < controllerDic[controllerName].Count; i++)
            {
                if (controllerDic[controllerName][i] is T)
                {
                    return controllerDic[controllerName][i] as T;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 为所有非特殊组件增加事件
    /// 按钮的onclick事件，修改ui显示图片的事件
    /// slider，toggle改变的时候会改变显示图片的事件
    /// </summary>
    private void FindChildrenController<T>()
        where T : UIBehaviour
    {
        // Passing true includes inactive descendants, so hidden controls are indexed and wired
        // too. A component on the panel's own object is included as well.
        T[] controllers = GetComponentsInChildren<T>(true);

        for (int i = 0; i < controllers.Length; i++)
        {
            // Each listener closure captures this name, so handlers receive the GameObject name as
            // it was at registration; renaming the object later does not change what OnClick gets.
            string objName = controllers[i].gameObject.name;

            if (controllerDic.ContainsKey(objName))
            {
                controllerDic[objName].Add(controllers[i]);
            }
            else
            {
                controllerDic.Add(objName, new List<UIBehaviour>() {controllers[i]});
            }

            //添加对特殊组件的监听事件
            if (controllers[i] is Button)
            {
                (controllers[i] as Button).onClick.AddListener(() => { OnClick(objName); });
            }
            else if (controllers[i] is Toggle)
            {
                (controllers[i] as Toggle).onValueChanged.AddListener((value) => { OnValueChanged(objName, value); });
            }
            else if (controllers[i] is Slider)
            {
                (controllers[i] as Slider).onValueChanged.AddListener((value) => { OnSliderChanged(objName, value); });
            }
            else if (controllers[i] is TMPro.TMP_Dropdown)
            {
                (controllers[i] as TMPro.TMP_Dropdown).onValueChanged.AddListener((value) => { OnDropDownChanged(objName, value); });
            }
        }
    }

    /// <summary>
    /// Same indexing and wiring as FindChildrenController, for controls under target that are added
    /// after Awake. Without the includeInactive argument, only active components are found.
    /// </summary>
    protected void SignController<T>(GameObject target)
        where T : UIBehaviour
    {
        T[] controllers = target.GetComponentsInChildren<T>();

        for (int i = 0; i < controllers.Length; i++)
        {
            string objName = controllers[i].gameObject.name;

            if (controllerDic.ContainsKey(objName))
            {
                controllerDic[objName].Add(controllers[i]);
            }
            else
            {
                controllerDic.Add(objName, new List<UIBehaviour>() {controllers[i]});
            }

            //添加对特殊组件的监听事件
            if (controllers[i] is Button)
            {
                (controllers[i] as Button).onClick.AddListener(() => { OnClick(objName); });
            }
            else if (controllers[i] is Toggle)
            {
                (controllers[i] as Toggle).onValueChanged.AddListener((value) => { OnValueChanged(objName, value); });
            }
            else if (controllers[i] is Slider)
            {
                (controllers[i] as Slider).onValueChanged.AddListener((value) => { OnSliderChanged(objName, value); });
            }
            else if (controllers[i] is TMPro.TMP_Dropdown)
            {
                (controllers[i] as TMPro.TMP_Dropdown).onValueChanged.AddListener((value) => { OnDropDownChanged(objName, value); });
            }
        }
    }
    
    /// <summary>
    /// 判定该对象是否被点击
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static bool CheckRaycastPointerHit(RectTransform target)
    {
        if (target == null)
        {
            return false;
        }

        PointerEventData eventData = new PointerEventData(EventSystem.current);
        // Offset from the pivot to the rect's centre. Pivot (0, 0) with size 200 x 100 gives
        // (-100, -50), so subtracting it moves the sampled point 100 right and 50 up, onto the
        // centre.
        Vector3 pivotOffset = new Vector3((target.pivot.x - 0.5f) * target.sizeDelta.x,
            (target.pivot.y - 0.5f) * target.sizeDelta.y, 0f);
        // UIManager's mainCamera turns the world position into screen coordinates.
        Vector3 screenpoint = Singleton<UIManager>.Instance().mainCamera.WorldToScreenPoint(target.transform.position);
        screenpoint -= pivotOffset;

        eventData.position = new Vector2(screenpoint.x, screenpoint.y);
        List<RaycastResult> results = new List<RaycastResult>();
        // RaycastAll sorts the hits, so results[0] is the topmost UI element at that point.
        EventSystem.current.RaycastAll(eventData, results);

        if (results.Count > 0)
        {
            // A hit counts only if the topmost element is the target itself or one of its
            // descendants; anything covering the target makes this check fail.
            if (results[0].gameObject == target.gameObject || results[0].gameObject.transform.IsChildOf(target.transform))
            {
                return true;
            }
        }

        // Independent of the raycast, a target with a LayoutGroup on itself or on any parent,
        // active or not, always counts as hit.
        if (target.GetComponentInParent<LayoutGroup>(true) != null)
        {
            return true;
        }


        return false;
    }

    /// <summary>
    /// SelectRaycastPointerHit
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static bool SelectRaycastPointerHit(Vector3 pos)
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);

        Vector3 screenpoint = Singleton<UIManager>.Instance().mainCamera.WorldToScreenPoint(pos);

        eventData.position = new Vector2(screenpoint.x, screenpoint.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        if (results.Count > 0)
        {
            // ExecuteHierarchy sends the select event to the first object, walking up from the
            // hit, that handles it. True is returned whenever anything was hit, even if nothing
            // handled select.
            ExecuteEvents.ExecuteHierarchy(results[0].gameObject, eventData, ExecuteEvents.selectHandler);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 点击位置物体
    /// </summary>
    /// <param name="worldPosition"></param>
    public static void RaycastPointerEventData(Vector3 worldPosition)
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);

        Vector3 screenpoint = Singleton<UIManager>.Instance().mainCamera.WorldToScreenPoint(worldPosition);

        eventData.position = new Vector2(screenpoint.x, screenpoint.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            DebugLog.Log("Not shoot raycaseObject");
        }

        if (results.Count > 0)
        {
            // Sends a click to the topmost hit or its nearest ancestor with a click handler;
            // nothing happens when no UI element lies under the point.
            ExecuteEvents.ExecuteHierarchy(results[0].gameObject, eventData, ExecuteEvents.pointerClickHandler);
        }
    }


    //reset
    public virtual void ClearData()
    {
    }
}
