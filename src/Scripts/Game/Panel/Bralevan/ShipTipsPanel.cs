/*
 * Shows a hover tooltip for a ship unit. Show checks that a unit is set and no exchange is
 * running, marks the skill's range, and ShowHover builds the rarity, tag, slot and description
 * content from the unit's data. The Limit coroutine then waits a few frames, places the panel on
 * the chosen side, flips it downward if area limiting pushed it below its target, and may open an
 * ItemTipsPanel on the opposite side. Update then keeps the panel at a fixed offset from the
 * moving unit. Hide destroys everything generated, and clearing dataShipUnit lets the next Show
 * rebuild.
 */
using Lean.Localization;
using System.Collections.Generic;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class ShipTipsPanel : BasePanel, IHideIgnore
{
    public ShipUnitController shipUnitController;
    public RectTransform skillHover;
    public Transform keyWordTransformFather;
    public Vector3 targetPos;

    public TextMeshProUGUI rareText;
    public TextMeshProUGUI tagText;
    public Transform slotContent;
    RectTransform rect;
    public TextMeshProUGUI equiptLimit;

    public LeanLocalizedTextMeshProUGUI skillNameLean;
    public TextMeshProUGUI skillName;
    public Transform baseTran;
    public Transform frame;

    ShipUnitSkill shipUnitSkill;
    TextMeshProUGUI skillDes;
    DataShipUnit dataShipUnit;
    /// <summary>
    /// Every generated slot icon and description line, so Hide can destroy them and clear the list.
    /// </summary>
    List<GameObject> desList = new List<GameObject>();

    public ShowDir showDir;
    /// <summary>
    /// Set true only at the end of Limit's placement; together with relatedPos it drives Update.
    /// </summary>
    private bool follow;
    private Vector3 relatedPos;
    public Image background;

    /// <summary>
    /// Result of KeyWord.ReplaceUnitInfo; when non-null, Limit opens an ItemTipsPanel beside the
    /// unit.
    /// </summary>
    DataShipUnit extraDataInfo;

    private void Update()
    {
        if (shipUnitController != null)
        {
            if (follow)
            {
                // Moves the panel only when its offset from the unit has changed, then re-clamps
                // it to the UI area.
                if (transform.position - shipUnitController.transform.position != relatedPos)
                {
                    transform.position = shipUnitController.transform.position + relatedPos;
                    UIManager.Instance().UIAreaLimit(this);
                }
            }
        }
    }

    #region 显示
    public override void Show()
    {
        base.Show();
        // Hide also clears dataShipUnit, so a later Show builds the content from scratch.
        if (shipUnitController == null || PreviewManager.Instance().isExchanging)
        { Hide(); return; }

        if (shipUnitController.skill != null)
        {
            RangeEffectManager.Instance().SetRangeEffect(shipUnitController.skill);
        }

        // Stops Update from moving the panel until Limit has placed it again.
        follow = false;
        rect = transform.GetChild(0).GetComponent<RectTransform>();
        ShowHover();
    }

    System.Collections.IEnumerator Limit()
    {
        // Captured before the waits; if the panel flips, its offset is measured from this earlier
        // unit position.
        Vector3 pre = shipUnitController.transform.position;
        // RectLocalOffset and UIAreaLimit run only after these frames, so they see the sizes of
        // the content built in ShowHover.
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        transform.position = targetPos;
        RectLocalOffset();
        // If the unit was cleared during the waits, the panel stays at targetPos and never
        // follows.
        if (shipUnitController == null)
        {
            yield break;
        }
        relatedPos = transform.position - shipUnitController.transform.position;
        follow = true;
        // A panel shown upward that clamping pushed below targetPos is placed one unit below
        // targetPos, facing down. Example: targetPos.y 3 clamped to 2.4 gives y 2 and showDir
        // down.
        if (UIManager.Instance().UIAreaLimit(this) && targetPos.y > transform.position.y)
        {
            if (showDir == ShowDir.up)
            {
                showDir = ShowDir.down;
                transform.position = targetPos - new Vector3(0, 1);
                relatedPos = transform.position - pre;
                RectLocalOffset();
            }
        }
        if (extraDataInfo != null)
        {
            UIManager.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, panel =>
            {
                var offset = Vector3.one;
                // The item panel faces the opposite side at half a unit from the unit. Example:
                // left gives right and an offset of (0.5,0,0). The default case keeps Vector3.one,
                // giving (0.5,0.5,0.5), and leaves the panel's direction unchanged.
                switch (showDir)
                {
                    case ShowDir.left:
                        panel.showDir = ShowDir.right;
                        offset = Vector3.right;
                        break;
                    case ShowDir.right:
                        panel.showDir = ShowDir.left;
                        offset = Vector3.left;
                        break;
                    case ShowDir.up:
                        panel.showDir = ShowDir.down;
                        offset = Vector3.down;
                        break;
                    case ShowDir.down:
                        panel.showDir = ShowDir.up;
                        offset = Vector3.up;
                        break;
                    default:
                        break;
                }
                panel.keyWord = false;
                panel.CreateTip(extraDataInfo, panel.showDir, shipUnitController.transform);
                panel.SetPos(shipUnitController.transform.position + offset * 1f * 0.5f, null, 1.5f);
            }, false);
        }
    }

    /// <summary>
    /// Shifts the body by half its size so its edge sits at the panel origin. Example: width 400
    /// shown left gives x -200. Up and down also shift x by half of (body width minus skillHover
    /// width): 400 and 100 give 150. The default case leaves it unchanged.
    /// </summary>
    private void RectLocalOffset()
    {
        switch (showDir)
        {
            default:
                break;
            case ShowDir.left:
                rect.localPosition = new Vector3(-rect.sizeDelta.x / 2, 0, 0);
                break;
            case ShowDir.right:
                rect.localPosition = new Vector3(rect.sizeDelta.x / 2, 0, 0);
                break;
            case ShowDir.up:
                rect.localPosition = new Vector3((rect.sizeDelta.x - skillHover.sizeDelta.x) / 2, rect.sizeDelta.y / 2, 0);
                break;
            case ShowDir.down:
                rect.localPosition = new Vector3((rect.sizeDelta.x - skillHover.sizeDelta.x) / 2, -rect.sizeDelta.y / 2, 0);
                break;
        }
    }
    #endregion

    #region 隐藏
    public override void Hide()
    {
        base.Hide();
        keyWordTransformFather.DeleteChildren();
        foreach (var item in desList)
        {
            Destroy(item);
        }

        RangeEffectManager.Instance().ClearRangeEffect();
        desList.Clear();

        // Closes the companion item panel that Limit may have opened, without destroying it.
        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        keyWordTransformFather.gameObject.SetActive(false);

        // A null here is what lets ShowHover build the content instead of hiding.
        dataShipUnit = null;
    }
    #endregion

    #region 悬停
    private void ShowHover()
    {
        // A second Show without a Hide in between hides the panel instead of stacking content.
        if (dataShipUnit != null)
        {
            Hide();
            return;
        }
        dataShipUnit = shipUnitController.unitData.GetData();
        int equiptLimit_now = shipUnitController.unitData.GetEquiptLimit();
        // A limit of 0 or less shows green and more than 1 shows red; exactly 1 sets no text here.
        if (equiptLimit_now <= 0)
        {
            equiptLimit.text = RareColor.GetColorForm(RareColor.eventGoodGreen, equiptLimit_now.ToString());
        }
        else if (equiptLimit_now > 1)
        {
            equiptLimit.text = RareColor.GetColorForm(RareColor.eventBadRed, equiptLimit_now.ToString());
        }
        // A rarity outside 0 to 2 leaves the old rarity text in place, but its colour is still set
        // below.
        if (dataShipUnit.Rare == 0)
        {
            rareText.text = LeanLocalization.GetTranslationText("Tips/White");
        }
        else if (dataShipUnit.Rare == 1)
        {
            rareText.text = LeanLocalization.GetTranslationText("Tips/Blue");
        }
        else if (dataShipUnit.Rare == 2)
        {
            rareText.text = LeanLocalization.GetTranslationText("Tips/Purple");
        }
        rareText.color = RareColor.GetColorByRare(dataShipUnit.Rare);
        if (shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            tagText.text = LeanLocalization.GetTranslationText("Tips/Cannon");
            tagText.color = RareColor.cannonColor;
        }
        else if (shipUnitController.shipUnitTag == ShipUnitTag.Support)
        {
            tagText.text = LeanLocalization.GetTranslationText("Tips/Support");
            tagText.color = RareColor.supportColor;
        }

        this.shipUnitSkill = shipUnitController.skill;

        skillNameLean.TranslationName = dataShipUnit.Name;
        skillName.color = RareColor.GetColorByRare(dataShipUnit.Rare);

        CreateTipsSlots();

        // Only children added after this count are tracked. Example: 3 existing children plus 2
        // refit lines and the base line gives indices 3 to 5.
        int desStart = baseTran.childCount;
        var des = UnitData.GetRefitStrings(shipUnitController.unitData);
        foreach (var item in des)
        {
            ItemTips.AddSkillDes(item, RareColor.refitUnitColor, baseTran);
        }

        skillDes = ItemTips.AddBaseDes(LeanLocalization.GetTranslationText(dataShipUnit.Description), baseTran);
        for (int i = desStart; i < baseTran.childCount; i++)
        {
            desList.Add(baseTran.GetChild(i).gameObject);
        }
        // In refit or show ship contexts, text is formatted from the static unit data; otherwise
        // it comes from the live skill.
        if (shipUnitController.shipController is ShipRefitController || shipUnitController.shipController is ShipShowController)
        {
            skillDes.text = UnitData.FormatDescription(skillDes, dataShipUnit);
        }
        else
        {
            skillDes.text = UnitData.FormatDescription(skillDes, shipUnitSkill);
        }

        // Each {i} in the translated ExtraDes is replaced by argument i; string values are
        // translated, falling back to the raw value. Example: "Deals {0}" with int 5 becomes "\n-
        // Deals 5".
        if (shipUnitSkill.extraArgs.Count > 0)
        {
            string args = "\n- ";
            if (dataShipUnit.ExtraDes != "")
            {
                args += LeanLocalization.GetTranslationText(dataShipUnit.ExtraDes);
            }
            for (int i = 0; i < shipUnitSkill.extraArgs.Count; i++)
            {
                if (shipUnitSkill.extraArgs[i] is DynamicValue<int>)
                {
                    args = args.Replace("{" + i + "}", (shipUnitSkill.extraArgs[i] as DynamicValue<int>).Value.ToString());
                }
                if (shipUnitSkill.extraArgs[i] is DynamicValue<float>)
                {
                    args = args.Replace("{" + i + "}", (shipUnitSkill.extraArgs[i] as DynamicValue<float>).Value.ToString());
                }
                if (shipUnitSkill.extraArgs[i] is DynamicValue<string>)
                {
                    args = args.Replace("{" + i + "}", LeanLocalization.GetTranslationText((shipUnitSkill.extraArgs[i] as DynamicValue<string>).Value) ?? (shipUnitSkill.extraArgs[i] as DynamicValue<string>).Value);
                }
            }

            // Numbers are coloured before the extra line is appended, so the extra line's numbers
            // keep their plain colour.
            skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);
            skillDes.text += "<size=80%>" + args + "</size>";
        }
        else
        {
            skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);
        }

        // The keyword list is static and shared, so it is cleared before this description is
        // scanned.
        KeyWord.dataKeyWords.Clear();
        extraDataInfo = KeyWord.ReplaceUnitInfo(skillDes);

        // The keyword box comes before the body when shown downward and after it otherwise; the
        // frame is moved last so it draws over both.
        if (showDir == ShowDir.down)
        {
            keyWordTransformFather.SetAsFirstSibling();
        }
        else
        {
            keyWordTransformFather.SetAsLastSibling();
        }
        frame.SetAsLastSibling();
        KeyWord.CreateKeyWordWithBuff(skillDes, shipUnitController.buffs, keyWordTransformFather.gameObject);

        // Placement waits for the coroutine, after the content has been laid out.
        StartCoroutine(Limit());
    }

    void CreateTipsSlots()
    {
        for (int i = 0; i < shipUnitController.unitSlots.Count; i++)
        {
            // One slot icon per unit slot, tinted by that slot's rarity and tracked in desList for
            // Hide.
            Transform tran = ResourcesManager.Instance().Load<GameObject>(FilePath.tipsSlot).transform;
            tran.SetParent(slotContent, false);
            desList.Add(tran.gameObject);
            tran.localScale = Vector3.one;
            tran.GetComponent<Image>().color = RareColor.GetUnloadSlotColorByRare(shipUnitController.unitSlots[i].rare);
        }
    }
    #endregion
}
