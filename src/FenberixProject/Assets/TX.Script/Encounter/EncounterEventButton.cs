/*
 * Drives one option row in an encounter dialog. The panel calls Refresh with an option to fill the
 * row's text, sprite and race mark, and the return value says whether the option can be chosen.
 * Pointer enter and exit handlers, wired in Start, show or hide the item tips panel, raise
 * pointEnter/pointExit for a unit item in the option, and slide the row with a tween. The static
 * currentUnit is shared by every row, so leaving or clicking any row raises pointExit for
 * whichever unit was hovered last. OnDisable puts the row back at rest and hides the tips.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;
using UnityEngine.EventSystems;
using Tool.Database;
using Febucci.UI;


public class EncounterEventButton : MonoBehaviour
{

    public ButtonExtension button;
    public TextMeshProUGUI text;
    public Image background;
    public Sprite disableSprite;
    public Sprite normalSprite;
    public Option option;
    /// <summary>
    /// Shared across all rows; it is set only in EnterShowInfo and reset to null by the panel's
    /// Init, so it can still hold a unit from another row.
    /// </summary>
    public static UnitData currentUnit;     //正指向的机体

    public UIAA_FadeInOut uiaa;

    public float offsetXAni = -30;
    public float duration = 0.2f;
    public RectTransform rect;
    public Image raceMark;
    public Sprite race_0;
    public Sprite race_1;
    public Sprite race_2;
    public Sprite race_3;

    /// <summary>
    /// Killed before every new move so an enter and an exit slide never run at the same time.
    /// </summary>
    private Tween tween;    //选项移动动画


    // Start is called before the first frame update
    void Start()
    {
        button.AddPointEnter(EnterShowInfo);
        button.AddPointExit(ExitShowInfo);
        button.AddPointEnter(EnterAni);
        button.AddPointExit(ExitAni);
        button.onClick.AddListener(Click);
    }

    /// <summary>
    /// des is the panel's shared description, so each option's currentDesReplaces rewrite it in
    /// turn and later options see earlier replacements. Returns true only for a checked, visible
    /// option.
    /// </summary>
    public bool Refresh(Option option, int index,ref TextMeshProUGUI des)
    {
        this.option = option;
        // Staggers the fade-in by row, for example index 0 waits 0.05 s and index 2 waits 0.15 s.
        uiaa.showDelay = 0.05f * (index + 1);


        #region 替换Des
        if (option.currentDesReplaces.Count > 0)
        {
            foreach (var item in option.currentDesReplaces)
            {
                if (des.text.Contains(item.Key))
                {
                    des.text = des.text.Replace(item.Key, item.Value);
                }
            }
        }
        #endregion

        if (option.check && !option.isHide)
        {
            gameObject.SetActive(true);
            // option.des itself is overwritten with the replaced text, so refreshing the same
            // option again reapplies the replacement to already replaced text.
            option.des = RareColor.BadGoodTextReplace(option.des);
            this.text.text = option.des;
            button.image.sprite = normalSprite;
            if (option.raceSpecial != 0)
            {
                SetRaceMark(option.raceSpecial);
                raceMark.gameObject.SetActive(true);
            }
            else
                raceMark.gameObject.SetActive(false);
            return true;
        }
        else if (!option.isHide)
        {
            // Visible but not selectable: the text is grayed, the disable sprite is used and the
            // row does not count toward the panel's result.
            gameObject.SetActive(true);
            this.text.text = option.des;
            text.text = RareColor.BadGoodTextGrayReplace(text.text);
            text.text = RareColor.GetColorForm(RareColor.eventGray, text.text);
            button.image.sprite = disableSprite;
            if (option.raceSpecial != 0)
            {
                SetRaceMark(option.raceSpecial);
                raceMark.gameObject.SetActive(true);
            }
            else
                raceMark.gameObject.SetActive(false);
            return false;
        }
        else if (option.isHide)
        {
            // A hidden option hides the whole row, whether or not it is checked.
            gameObject.SetActive(false);
            return false;
        }
        return false;
    }



    /// <summary>
    /// Values 1 to 4 pick race_0 to race_3; 0 or any other value leaves the current sprite
    /// unchanged.
    /// </summary>
    void SetRaceMark(int raceSpecial)
    {
        switch (raceSpecial)
        {
            case 0: return;
            case 1:
                this.raceMark.sprite = race_0;
                return;
            case 2:
                this.raceMark.sprite = race_1;
                return;
            case 3:
                this.raceMark.sprite = race_2;
                return;
            case 4:
                this.raceMark.sprite = race_3;
                return;
        }
    }

    private void EnterShowInfo()
    {
        // Options that carry no items show no tips and raise no unit event.
        if (this.option == null || option.items.Count == 0)
            return;
        UIManager.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanelEvent, UI_Layer.System, (panel) =>
        {
            panel.SetPos(this.rect.transform.position, rect, 1.85f);
            panel.CreateTips(option.items, ShowDir.left);
        }, false);

        // Scanning from the end means the last ItemUnit in the list is the one announced.
        for (int i = option.items.Count - 1; i >= 0; i--)
        {
            if (option.items[i] is ItemUnit)
            {
                currentUnit = (option.items[i] as ItemUnit).unitData;
                EventCenter.Instance().EventTrigger<UnitData>(EventName.pointEnter, currentUnit);
                break;
            }
        }
    }

    private void ExitShowInfo()
    {
        if (currentUnit != null)
            EventCenter.Instance().EventTrigger(EventName.pointExit, currentUnit);
        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanelEvent);
    }

    public void Click()
    {
        if (this.option == null)
            return;
        if (!option.check)
            return;
        // pointExit is raised before the option runs so listeners drop the hover state for the
        // unit.
        if (currentUnit != null)
            EventCenter.Instance().EventTrigger(EventName.pointExit, currentUnit);
        UIManager.Instance().HidePanel(FilePath.itemTipsPanelEvent);
        option.Do();
    }

    private void EnterAni()
    {
        if (tween != null)
            tween.Kill();
        // The old tween is still killed first, so an unchecked row only stops moving and does not
        // slide out.
        if (!option.check)
            return;
        tween = this.rect.transform.DOLocalMoveX(this.offsetXAni, duration);
    }

    private void ExitAni()
    {
        if (tween != null)
            tween.Kill();
        tween = this.rect.transform.DOLocalMoveX(0, duration);
    }

    private void OnDisable()
    {
        if (tween != null)
            tween.Kill();
        // Resets the position the enter tween may have moved, so a reused row starts at rest.
        rect.transform.localPosition = Vector3.zero;
        UIManager.Instance().HidePanel(FilePath.itemTipsPanelEvent);
    }

    public void Clear()
    {
        // With option null, Click and EnterShowInfo return early.
        this.option = null;
        this.gameObject.SetActive(false);
        this.button.OnDeselect(null);
    }
}
