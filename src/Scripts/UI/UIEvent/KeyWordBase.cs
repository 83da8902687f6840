/*
 * Shows new players a delayed hint on a keyword tooltip, offering a key press that opens the
 * tutorial entry linked to a highlighted keyword. Each instance listens for the keyWordInit event
 * and restarts its timer when a panel for a listed keyword ID is created. Only the single static
 * cur instance counts that timer down in Update. After limit seconds, ShowInfo loads the hint
 * object, hooks its input action to OnPerformed and fills the hint text from child KeyWord panels.
 * OnPerformed checks that the press is clean and that nothing else is active, then OnClick opens
 * the tutorial through a loading panel.
 */
using DG.Tweening;
using Lean.Localization;
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

using TMPro;

public class KeyWordBase :  MonoBehaviour
{
    /// <summary>
    /// Keyword IDs that start the hint timer when their panel is created.
    /// </summary>
    public static List<int> hoverIntoTutorialList = new List<int>() { 1,5,6,7,13,15 };//移动到这个关键词里会触发悬浮攻略查询

    public TextMeshProUGUI hoverInToTutorialText;
    /// <summary>
    /// Seconds of accumulated Time.deltaTime before the hint appears; at 60 fps that is about 180
    /// frames.
    /// </summary>
    float limit = 3;
    public GameObject hoverInfoObj;
    public ButtonExtension buttonExtension;

    /// <summary>
    /// Static, so shared by all instances: the last listed keyword that ShowInfo found, used by
    /// OnClick.
    /// </summary>
    static DataKeyWord curDataKeyWord;
    /// <summary>
    /// Only one instance at a time owns the hint; OnEnable claims it and OnDisable releases it.
    /// </summary>
    public static KeyWordBase cur;
    public static bool showed = false;

    float time = 0;
    bool isHover;

    public InputActionReference inputActionReference;

    private void Awake()
    {
        // Any KeyWord.Init call raises this event, wherever that panel sits.
        Singleton<EventCenter>.Instance().AddEventListener<DataKeyWord>(EventName.keyWordInit, OnKeyWordInit);
    }

    void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<DataKeyWord>(EventName.keyWordInit, OnKeyWordInit);
        if (inputActionReference != null)
        {
            inputActionReference.action.performed -= OnPerformed;
        }
    }

    private void OnPerformed(InputAction.CallbackContext callbackContext)
    {
        if (cur != this)
        {
            return;
        }

        if (!showed)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            return;
        }

        if (target == null)
        {
            return;
        }

        if (!target.IsInteractable())
        {
            return;
        }

        if (!callbackContext.action.WasPerformedThisFrame())
        {
            return;
        }

        if (GameMasterManager.GUIOpen)
        {
            return;
        }

        // Rejects the press if any other control on the same device is held; AnyKeyControl and
        // controls whose paths contain, or are contained in, the triggering control's path are
        // ignored, so parent and child controls of the pressed key do not count.
        foreach (var cur in callbackContext.control.device.allControls) //检查控制器是否当前按下任何按键
        {
            if (cur is UnityEngine.InputSystem.Controls.AnyKeyControl)
            {
                continue;
            }

            if (!cur.IsPressed())
            {
                continue;
            }

            if (cur == callbackContext.control)
            {
                continue;
            }

            if (cur.path.Contains(callbackContext.control.path))
            {
                continue;
            }

            if (callbackContext.control.path.Contains(cur.path))
            {
                continue;
            }

            return;
        }

        // Any drag or preview in progress is ended before the tutorial opens.
        if (Singleton<DragManager>.Instance().isDragging)
        {
            Singleton<DragManager>.Instance().CancelSelectAndRemoved();
        }

        if (Singleton<PreviewManager>.Instance().isExchanging)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }

        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }

        OnClick();
    }

    void OnClick()
    {
        if (curDataKeyWord != null)
        {
            // Only a tutorial linked to the stored keyword ID opens; if none is linked, the press
            // does nothing.
            DataTutorial dataTutorial = DataTutorialManager.Instance().GetDataByLinkKeywordID(curDataKeyWord.ID);

            if (dataTutorial != null)
            {
                Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
                {
                    loadPanel.Init(() =>
                    {
                        Singleton<UIManager>.Instance().ShowPanel<TutorialDicPanel>(
                            FilePath.tutorialDicPanel, UI_Layer.System, (panel) =>
                        {
                            panel.Init(dataTutorial);

                            panel.InvokeSelect();
                        }, false);
                    }, 0.2f, 0.2f, 0.01f, 0f);
                }, false);
            }
        }
    }

    private void OnKeyWordInit(DataKeyWord data)
    {
        if (data == null)
        {
            return;
        }

        // Restarts the countdown from zero, so each new matching panel delays the hint again.
        if (hoverIntoTutorialList.Contains(data.ID))
        {
            isHover = true;
            time = 0;
        }
    }

    SaveData saveData;

    void OnEnable()
    {
        //取得存档
        saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();

        if (saveData == null)
        {
            return;
        }

        //开局15关之前会给予提示
        if (saveData.totalLV >= 15)
        {
            return;
        }

        // The first enabled instance wins; the others stay idle until it is disabled.
        if (cur == null)
        {
            cur = this;
        }
    }

    void OnDisable()
    {
        if (cur == this)
        {
            // Clearing the shared state lets the next enabled instance claim the hint.
            cur = null;
            showed = false;
            curDataKeyWord = null;
            target = null;
        }
        isHover = false;
    }

    private void Update()
    {
        if (cur != this)
        {
            return;
        }

        if (!isHover)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            return;
        }

        time += Time.deltaTime;
        if (time >= limit)
        {
            ShowInfo();
            isHover = false;
        }
    }

    void ShowInfo()
    {
        if (hoverInfoObj == null)
        {
            // Loaded once and kept; the KeySigner is put in its hovered state and its input action
            // is subscribed to OnPerformed, which OnDestroy undoes.
            hoverInfoObj = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.KeyWordHoverIntoTutorial, transform);
            hoverInToTutorialText = hoverInfoObj.GetComponentInChildren<TextMeshProUGUI>();
            buttonExtension = hoverInfoObj.GetComponent<ButtonExtension>();

            KeySigner ks = hoverInfoObj.GetComponent<KeySigner>();
            ks.hover = true;
            ks.timeCount = ks.timeLimit;
            inputActionReference = ks.inputActionReference;

            inputActionReference.action.performed += OnPerformed;
        }

        target = buttonExtension;

        hoverInfoObj.transform.SetAsLastSibling();

        hoverInfoObj.SetActive(true);
        showed = true;

        //解析文本中所有能匹配的攻略关键词
        string word = null;
        // Scans the child KeyWord panels; names of listed keywords are joined with '/', and
        // curDataKeyWord ends up as the last one found.
        foreach (KeyWord keyWord in GetComponentsInChildren<KeyWord>())
        {
            //这条关键词需要弹出攻略查找按键
            if (hoverIntoTutorialList.Contains(keyWord.keyWord.ID))
            {
                curDataKeyWord = keyWord.keyWord;

                if (word == null)
                {
                    // In C#, appending to a null string yields just the appended name.
                    word += KeyWord.GetDataName(keyWord.keyWord);
                }
                else
                {
                    word += "/" + KeyWord.GetDataName(keyWord.keyWord);
                }
            }
        }

        if (word == null)
        {
            // With no listed keyword among the children there is nothing to offer, so the hint is
            // hidden again.
            hoverInfoObj.gameObject.SetActive(false);
            return;
        }

        hoverInToTutorialText.text = string.Format(LeanLocalization.GetTranslationText("Tutorial/KeyWordHoverTutorial"), word);

        ItemTipsPanel panel = Singleton<UIManager>.Instance().GetPanel<ItemTipsPanel>(FilePath.itemTipsPanel);
        if (panel != null && panel.gameObject.activeSelf)
        {
            // An already open item tips panel gets OnShow called again after the hint is shown.
            panel.OnShow();
        }
    }

    /// <summary>
    /// The button that must be interactable for a press to count.
    /// </summary>
    private UnityEngine.UI.Selectable target;
}
