/*
 * Builds and shows an encounter dialog from a data ID. Init creates an EncounterEvent, sets the
 * bad-event effect, title and description, fills {i} placeholders, then clears every button and
 * refreshes one per option, returning whether any option can be chosen. Show restarts the layout
 * group for one frame so the rows are laid out again, and marks the inventory panel when it is
 * open. Awake loads the shared bounty background once and finds the text controls.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Febucci.UI.Core.Parsing;
using Lean.Localization;
using Febucci.UI.Examples;
public class EncounterEventPanel : BasePanel
{
    public EncounterEventButton[] eventButtons;
    public VerticalLayoutGroup vertical;
    TextMeshProUGUI head;
    TextMeshProUGUI des;
    public EncounterEvent encounterEvent;
    public Image background;
    /// <summary>
    /// Static, so the sprite is loaded once and shared by every instance of the panel.
    /// </summary>
    static Sprite desBackgroundSprite;
    public GameObject badEvent;

    SetTextOnEnable setTextOnEnable;

    protected override void Awake()
    {
        base.Awake();
        if (desBackgroundSprite == null)
        {
            desBackgroundSprite = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteUI + "UI_panel_event_desctription_support");
        }
        if (des == null)
        {
            des = GetController<TextMeshProUGUI>("Des");
        }
        if (head == null)
        {
            head = GetController<TextMeshProUGUI>("HeadText");
        }
        // Needs des to be found first, so this line stays after the lookups.
        this.setTextOnEnable = this.des.GetComponent<SetTextOnEnable>();
    }

    /// <summary>
    /// 数据ID，单次事件会使用ID固定的option，对象被依次使用后移除
    /// </summary>
    /// <param name="dataID"></param>
    /// <returns>是否至少存在一个可选项</returns>
    bool check;
    /// <summary>
    /// Options are matched to eventButtons by index, so an event must not have more options than
    /// there are buttons.
    /// </summary>
    public bool Init(int dataID, List<string> desReplaces)
    {
        encounterEvent = new EncounterEvent(dataID);
        if (encounterEvent.dataEncounterEvents.Count == 0)
        {
            Debug.LogError("ID not found: " + dataID);
            Hide();
            return false;
        }
        SetEffect(dataID);

        encounterEvent.InitOptions();

        // Clears the hover unit left from the previous event so an exit does not report it again.
        EncounterEventButton.currentUnit = null;
        if (encounterEvent.eventName != "")
        {
            head.text = LeanLocalization.GetTranslationText(encounterEvent.eventName);
        }

        des.text = LeanLocalization.GetTranslationText(encounterEvent.des);
        if (des.text == null)
        {
            Debug.LogError(encounterEvent.ID + ": des is null");
        }

        #region 描述替换

        // For example, desReplaces ["Ash", "3"] turns "{0}" into Ash and "{1}" into 3.
        if (desReplaces != null && desReplaces.Count > 0)
        {
            for (int i = 0; i < desReplaces.Count; i++)
            {
                des.text = des.text.Replace("{" + i + "}", desReplaces[i]);
            }
        }

        #endregion

        // Clearing every button first hides rows left over from an earlier event that had more
        // options.
        for (int i = 0; i < eventButtons.Length; i++)
        {
            eventButtons[i].Clear();
        }
        check = false;

        for (int i = 0; i < encounterEvent.options.Count; i++)
        {
            // des is passed by ref so each option's own replacements act on the text that already
            // has its placeholders filled.
            if (eventButtons[i].Refresh(encounterEvent.options[i], i, ref des))
            {
                check = true;
            }
        }
        setTextOnEnable.Restart();

        if (dataID < 999)
        {
            SetBountyEventImage();
        }

        return check;
    }

    /// <summary>
    /// 坏事件震动
    /// </summary>
    /// <param name="dataID"></param>
    void SetEffect(int dataID)
    {
        // Turning the object off and then on restarts its enable behaviour even when it is already
        // active.
        if (DataEncounterEventsManager.Instance().GetDataByID(dataID).EnterType == 1)
        {
            badEvent.gameObject.SetActive(false);
            badEvent.gameObject.SetActive(true);
        }
        else
        {
            badEvent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 赏金事件使用特殊图片背景
    /// </summary>
    void SetBountyEventImage()
    {
        background.sprite = desBackgroundSprite;
    }

    public override void Show()
    {
        base.Show();
        if (gameObject.activeSelf)
        {
            // A coroutine only starts on an active object; Refresh turns the layout off, waits for
            // the end of the frame and turns it on to force a rebuild.
            StartCoroutine(Refresh());
        }

        #region 悬浮窗处理
        InventoryPanel panel = UIManager.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);

        if (panel.gameObject.activeInHierarchy)
        {
            panel.EventOn();
            panel.bountyEventPanel.SignBlock(this);
        }
        #endregion

    }

    public override void Hide()
    {
        base.Hide();
        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    IEnumerator Refresh()
    {
        this.vertical.enabled = false;
        yield return StaticTool.waitForEndOfFrame;
        this.vertical.enabled = true;
    }
}
