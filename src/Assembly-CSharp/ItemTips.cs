/*
 * Fills and lays out a tooltip panel for ship units, treasures, talents, achievements, plain text
 * and keyword lists. Each Refresh variant writes the name, rarity and tag, and adds description
 * rows, slot icons or a progress slider as children loaded through ResourcesManager. It then runs
 * KeyWord processing, which may fill keyWordTransformFather with keyword entries. Limit sets the
 * pivot and child alignment for the requested side and computes offset, which centers the tooltip
 * against hoverRect. Sibling order decides the layout: the keyword container goes first when the
 * tip shows to the left and last otherwise, and frame is moved last after unit and treasure
 * content.
 */
using DG.Tweening;
using Lean.Localization;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tooltip panel placed under an ItemTipsPanel parent; SetUnitKeyword and RefreshTalent read that
/// parent component, so a tip with no such parent fails when a description names another unit.
/// </summary>
public class ItemTips : BasePanel, IHideIgnore
{
    public HorizontalLayoutGroup horizontal;
    public RectTransform hoverRect;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI equiptLimit;

    public Transform frame;

    public LeanLocalizedTextMeshProUGUI nameTextLean;

    public Transform keyWordTransformFather;

    public Transform loadLimitBase;

    public Transform slotBase;
    public Transform slotContent;
    public Image image;

    public Transform baseTran;

    public TextMeshProUGUI rareText;
    public TextMeshProUGUI tagText;

    /// <summary>
    /// The last description row created by a Refresh variant; the keyword and unit-reference passes
    /// read it afterwards, so each variant assigns it before calling them.
    /// </summary>
    TextMeshProUGUI skillDes;
    /// <summary>
    /// Cached in Awake; Limit and SetLayOutDir use it, so neither may run before Awake.
    /// </summary>
    RectTransform rect;

    protected override void Awake()
    {
        base.Awake();

        rect = GetComponent<RectTransform>();

        // When the inspector leaves nameText empty, it falls back to a GetController lookup by the
        // name "NameText".
        if (nameText == null)
        {
            nameText = GetController<TextMeshProUGUI>("NameText");

        }
    }
    /// <summary>
    /// Local position that Limit moves the tooltip to before anything else, 2000 units along x.
    /// </summary>
    private Vector3 _2000 = new Vector3(2000, 0, 0);
    /// <summary>
    /// Sets the pivot for the side, then derives offset from the current sizes of this rect and
    /// hoverRect, so sizes must already be laid out when it is called.
    /// </summary>
    public void Limit(ShowDir showDir)
    {
        transform.localPosition = _2000;
        SetLayOutDir(showDir);
        switch (showDir)
        {
            case ShowDir.left:
                // Left and right center the tip vertically on the hover target: half the height
                // difference, e.g. a 300-high tip over a 100-high hoverRect gives offset y = (300
                // - 100) / 2 = 100.
                offset = new Vector3(0, (rect.sizeDelta.y - hoverRect.sizeDelta.y) / 2, 0);
                break;
            case ShowDir.right:
                offset = new Vector3(0, (rect.sizeDelta.y - hoverRect.sizeDelta.y) / 2, 0);
                break;
            case ShowDir.up:
                // Up and down center it horizontally the same way, e.g. widths 400 and 120 give
                // offset x = 140.
                offset = new Vector3((rect.sizeDelta.x - hoverRect.sizeDelta.x) / 2, 0, 0);
                break;
            case ShowDir.down:
                offset = new Vector3((rect.sizeDelta.x - hoverRect.sizeDelta.x) / 2, 0, 0);
                break;
        }

    }

    /// <summary>
    /// Only a left tip uses a right-edge pivot (1, 0.5), so it grows leftward from its position;
    /// every other side pivots at the center.
    /// </summary>
    void SetLayOutDir(ShowDir showDir)
    {
        HorizontalLayoutGroup horizontalLayoutGroup = GetComponent<HorizontalLayoutGroup>();
        switch (showDir)
        {
            case ShowDir.left:

                rect.pivot = new Vector2(1f, 0.5f);
                horizontalLayoutGroup.childAlignment = TextAnchor.LowerRight;

                break;
            case ShowDir.right:

                rect.pivot = new Vector2(0.5f, 0.5f);
                horizontalLayoutGroup.childAlignment = TextAnchor.LowerCenter;

                break;
            case ShowDir.up:

                rect.pivot = new Vector2(0.5f, 0.5f);
                horizontalLayoutGroup.childAlignment = TextAnchor.LowerCenter;
                break;
            case ShowDir.down:

                rect.pivot = new Vector2(0.5f, 0.5f);
                // Down is the only side that aligns children to the top; the others align to the
                // bottom.
                horizontalLayoutGroup.childAlignment = TextAnchor.UpperCenter;
                break;

        }
    }

    /// <summary>
    /// Picks the data overload from itemType; the `as` casts rely on itemType matching the runtime
    /// class, and any other item type leaves the tip untouched.
    /// </summary>
    public void Refresh(Item item, ShowDir showDir,bool keyWord = true)
    {
        switch (item.itemType)
        {
            case ItemType.ShipUnit:

                Refresh((item as ItemUnit).unitData, showDir, keyWord);

                break;
            case ItemType.Treasure:
                Refresh((item as ItemTreasure).dataTreasure, showDir, keyWord);
                break;
        }
    }

    /// <summary>
    /// Keyword-only tip built from an existing text: keywords go into the container, and hoverRect
    /// is hidden.
    /// </summary>
    public void Refresh(TextMeshProUGUI textMeshProUGUI, ShowDir showDir)
    {
        KeyWord.CreateKeyWordWithOutReplace(textMeshProUGUI, keyWordTransformFather.gameObject);

        if (showDir == ShowDir.left)
        {
            // In the horizontal layout, the first sibling sits on the left, so a left-facing tip
            // puts keywords on its outer side.
            keyWordTransformFather.SetAsFirstSibling();
        }
        else
        {
            keyWordTransformFather.SetAsLastSibling();
        }
        
        hoverRect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same as the text overload, but the keywords are built from a raw string.
    /// </summary>
    public void Refresh(string text, ShowDir showDir)
    {
        KeyWord.CreateKeyWordWithOutReplace(text, keyWordTransformFather.gameObject);

        if (showDir == ShowDir.left)
        {
            keyWordTransformFather.SetAsFirstSibling();
        }
        else
        {
            keyWordTransformFather.SetAsLastSibling();
        }

        hoverRect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds keyword entries straight from the supplied DataKeyWord records; with an empty array,
    /// the container just gets reordered and hoverRect hidden.
    /// </summary>
    public void RefreshKeyWord(ShowDir showDir, params DataKeyWord[] datas)
    {
        KeyWord.CreateKeyWordWithData(keyWordTransformFather.gameObject,datas);

        if (showDir == ShowDir.left)
        {
            keyWordTransformFather.SetAsFirstSibling();
        }
        else
        {
            keyWordTransformFather.SetAsLastSibling();
        }

        hoverRect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runtime-unit variant: the equip limit and slot rarities come from unitData, and refit lines
    /// are added before the description so they appear above it in baseTran.
    /// </summary>
    public void Refresh(UnitData unitData, ShowDir showDir, bool keyWord)
    {
        DataShipUnit dataShipUnit = unitData.GetData();

        int loadLimit = unitData.GetEquiptLimit();
        SetUnitInfo(dataShipUnit, loadLimit);
        CreateTipsSlots(unitData);

        List<string> refitstrings = UnitData.GetRefitStrings(unitData);

        foreach (var strA in refitstrings)
        {
            AddSkillDes(strA, RareColor.refitUnitColor, baseTran);
        }

        // The description goes through three stages, in order: translate, fill values via
        // FormatDescription, then color the numbers; SetUnitKeyword then scans this final text.
        skillDes = AddBaseDes(LeanLocalization.GetTranslationText(dataShipUnit.Description, null, true), baseTran);
        skillDes.text = UnitData.FormatDescription(skillDes, dataShipUnit);
        skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);
        SetUnitKeyword(keyWord, showDir);
        frame.SetAsLastSibling();
    }

    /// <summary>
    /// Static-data variant: no refit lines, the limit comes from EquiptLimit and the slots from
    /// PowerSlot.
    /// </summary>
    public void Refresh(DataShipUnit dataShipUnit, ShowDir showDir, bool keyWord)
    {
        int loadLimit = dataShipUnit.EquiptLimit;
        SetUnitInfo(dataShipUnit, loadLimit);

        CreateTipsSlots(dataShipUnit);

        skillDes = AddBaseDes(LeanLocalization.GetTranslationText(dataShipUnit.Description, null, true), baseTran);
        skillDes.text = UnitData.FormatDescription(skillDes, dataShipUnit);
        skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);

        SetUnitKeyword(keyWord, showDir);
        frame.SetAsLastSibling();
    }

    /// <summary>
    /// Shows the limit and slot rows, which the treasure variant hides, then writes the limit,
    /// rarity, type tag and localized name.
    /// </summary>
    void SetUnitInfo(DataShipUnit dataShipUnit, int loadLimit)
    {
        loadLimitBase.gameObject.SetActive(true);
        slotBase.gameObject.SetActive(true);


        // 0 or less shows in green and more than 1 in red; exactly 1 leaves equiptLimit's previous
        // text in place.
        if (loadLimit <= 0)
        {
            equiptLimit.text = RareColor.GetColorForm(RareColor.eventGoodGreen, loadLimit.ToString());
        }
        else if (loadLimit > 1)
        {
            equiptLimit.text = RareColor.GetColorForm(RareColor.eventBadRed, loadLimit.ToString());
        }

        // Rare values 0, 1 and 2 map to the White, Blue and Purple labels; any other value keeps
        // the old label text but still gets a color below.
        if (dataShipUnit.Rare == 0)
        {
            rareText.text = LeanLocalization.GetTranslationText("Tips/White", null, true);
        }
        else if (dataShipUnit.Rare == 1)
        {
            rareText.text = LeanLocalization.GetTranslationText("Tips/Blue", null, true);
        }
        else if (dataShipUnit.Rare == 2)
        {
            rareText.text = LeanLocalization.GetTranslationText("Tips/Purple", null, true);
        }

        rareText.color = RareColor.GetColorByRare(dataShipUnit.Rare);
        nameText.color = RareColor.GetColorByRare(dataShipUnit.Rare);

        // Type 1 is tagged Cannon and type 2 Support; any other type leaves tagText as it was.
        if (dataShipUnit.Type == 1)
        {
            tagText.text = LeanLocalization.GetTranslationText("Tips/Cannon", null, true);
            tagText.color = RareColor.cannonColor;
        }
        else if (dataShipUnit.Type == 2)
        {
            tagText.text = LeanLocalization.GetTranslationText("Tips/Support", null, true);
            tagText.color = RareColor.supportColor;
        }


        // Enabling the Lean component and giving it the key lets it supply the name text, unlike
        // the talent and achievement paths, which disable it.
        nameTextLean.enabled = true;
        nameTextLean.TranslationName = dataShipUnit.Name;
    }

    /// <summary>
    /// Needs skillDes to be set. Passing null instead of the container runs keyword processing
    /// without placing entries in this tip.
    /// </summary>
    void SetUnitKeyword(bool keyWord, ShowDir showDir)
    {
        if (keyWord)
        {
            KeyWord.CreateKeyWord(skillDes.GetComponentInChildren<TextMeshProUGUI>(), keyWordTransformFather.gameObject);
        }
        else
        {
            KeyWord.CreateKeyWord(skillDes.GetComponentInChildren<TextMeshProUGUI>(), null);
        }


        // If the description refers to a unit, the parent panel opens a second tip for it with no
        // target, and this tip is then moved last among its siblings so it stays drawn above it.
        DataShipUnit dataShipUnit = KeyWord.ReplaceUnitInfo(skillDes);

        if (dataShipUnit != null)
        {
            transform.parent.GetComponent<ItemTipsPanel>().CreateTip(dataShipUnit, showDir, null);
            transform.SetAsLastSibling();
        }

        if (showDir == ShowDir.left)
        {
            keyWordTransformFather.SetAsFirstSibling();
        }
        else
        {
            keyWordTransformFather.SetAsLastSibling();
        }
    }

    //增加技能翻译
    public static TextMeshProUGUI AddSkillDes(string textMap, Color color, Transform baseTransform)
    {
        TextMeshProUGUI textMeshProUGUI = AddSkillDes(textMap, baseTransform);
        textMeshProUGUI.GetComponentInChildren<TextMeshProUGUI>().color = color;
        return textMeshProUGUI;
    }

    //增加技能翻译
    public static TextMeshProUGUI AddSkillDes(string textMap, Transform baseTransform)
    {
        TextMeshProUGUI skillDesPre = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.skillDes).GetComponentInChildren<TextMeshProUGUI>();
        skillDesPre.text = textMap;
        skillDesPre.transform.parent.SetParent(baseTransform);
        skillDesPre.transform.parent.localPosition = Vector3.zero;
        skillDesPre.transform.parent.localScale = Vector3.one;

        return skillDesPre;
    }

    /// <summary>
    /// 翻译信息最下方的一行 背景
    /// </summary>
    public static TextMeshProUGUI AddBaseDes(string des, Transform baseTransform)
    {
        TextMeshProUGUI skillDesPre = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.baseDes).GetComponentInChildren<TextMeshProUGUI>();
        skillDesPre.transform.parent.SetParent(baseTransform.transform);
        skillDesPre.transform.parent.localPosition = Vector3.zero;
        skillDesPre.transform.parent.localScale = Vector3.one;

        skillDesPre.text = des;

        return skillDesPre;
    }
    //翻译信息下方一行-带翻译
    public static TextMeshProUGUI AddBaseDesNoBackground(string des, Transform baseTransform)
    {
        TextMeshProUGUI skillDesPre = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.baseDesNoBackground).GetComponentInChildren<TextMeshProUGUI>();
        skillDesPre.transform.parent.SetParent(baseTransform.transform);
        skillDesPre.transform.parent.localPosition = Vector3.zero;
        skillDesPre.transform.parent.localScale = Vector3.one;
        skillDesPre.text = des;

        return skillDesPre;
    }

    public static TextMeshProUGUI AddBaseDesTreasure(string des, Transform baseTransform)
    {
        TextMeshProUGUI skillDesPre = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.baseDesNoTreasure).GetComponentInChildren<TextMeshProUGUI>();
        skillDesPre.transform.parent.SetParent(baseTransform.transform);
        skillDesPre.transform.parent.localPosition = Vector3.zero;
        skillDesPre.transform.parent.localScale = Vector3.one;
        skillDesPre.text = des;

        return skillDesPre;
    }
    //技能词条展示
    public static TextMeshProUGUI AddBaseDesNoBackgroundTalent(string des, Transform baseTransform)
    {
        TextMeshProUGUI skillDesPre = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.baseDesNoBackgroundTalent).GetComponentInChildren<TextMeshProUGUI>();
        skillDesPre.transform.parent.SetParent(baseTransform.transform);
        skillDesPre.transform.parent.localPosition = Vector3.zero;
        skillDesPre.transform.parent.localScale = Vector3.one;
        skillDesPre.text = des;

        return skillDesPre;
    }
    //进度条展示
    public static Slider AddSlider(int cur, int max, Transform baseTransform)
    {
        Slider slider = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.processSlider).GetComponent<Slider>();
        slider.transform.SetParent(baseTransform.transform);
        slider.transform.localPosition = Vector3.zero;
        slider.transform.localScale = Vector3.one;
        // maxValue is set before value because a Slider clamps value to its range, so cur 7 with
        // max 10 could be cut by an older, smaller max; the label then reads "7/10".
        slider.maxValue = max;
        slider.value = cur;

        slider.GetComponentInChildren<TextMeshProUGUI>().text = cur.ToString() + "/" + max.ToString();
        return slider;
    }

    /// <summary>
    /// Slot rarities for a runtime unit come from UnitData.GetSlotsRares.
    /// </summary>
    void CreateTipsSlots(UnitData unitData)
    {
        List<int> list = UnitData.GetSlotsRares(unitData);

        CreateTipsSlots(list);
    }

    void CreateTipsSlots(DataShipUnit dataShipUnit)
    {
        List<int> list = dataShipUnit.PowerSlot.ToList();

        CreateTipsSlots(list);
    }


    /// <summary>
    /// Adds one slot icon per entry under slotContent, tinted by that rarity; an empty list adds
    /// none. SetParent with false keeps local values instead of world position.
    /// </summary>
    void CreateTipsSlots(List<int> rares)
    {
        for (int i = 0; i < rares.Count; i++)
        {
            Transform tipsSlot = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.tipsSlot).transform;
            tipsSlot.SetParent(slotContent, false);
            tipsSlot.localScale = Vector3.one;
            tipsSlot.GetComponent<Image>().color = RareColor.GetUnloadSlotColorByRare(rares[i]);
        }
    }

    /// <summary>
    /// Treasures have no equip limit or slots, so both rows are hidden; the rarity handling matches
    /// SetUnitInfo, and the tag is always Treasure.
    /// </summary>
    public void Refresh(DataTreasure dataTreasure, ShowDir showDir, bool keyWord)
    {
        loadLimitBase.gameObject.SetActive(false);
        slotBase.gameObject.SetActive(false);

        if (dataTreasure.Rare == 0)
        {
            rareText.text = LeanLocalization.GetTranslationText("Tips/White", null, true);
        }
        else if (dataTreasure.Rare == 1)
        {
            rareText.text = LeanLocalization.GetTranslationText("Tips/Blue", null, true);
        }
        else if (dataTreasure.Rare == 2)
        {
            rareText.text = LeanLocalization.GetTranslationText("Tips/Purple", null, true);
        }
        rareText.color = RareColor.GetColorByRare(dataTreasure.Rare);
        nameText.color = RareColor.GetColorByRare(dataTreasure.Rare);

        nameTextLean.enabled = true;
        nameTextLean.TranslationName = dataTreasure.Name;

        tagText.text = LeanLocalization.GetTranslationText("Tips/Treasure", null, true);
        skillDes = AddBaseDesTreasure(LeanLocalization.GetTranslationText(dataTreasure.Description, null, true), baseTran);
        skillDes.text = ItemTreasure.FormatDescription(skillDes, dataTreasure);
        skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);


        // Keywords are built before the container is reordered; afterwards ReplaceTalentInfo runs
        // on the description, and no second tip is opened here.
        if (keyWord)
        {
            KeyWord.CreateKeyWord(skillDes.GetComponent<TextMeshProUGUI>(), keyWordTransformFather.gameObject);
        }
        else
        {
            KeyWord.CreateKeyWord(skillDes.GetComponent<TextMeshProUGUI>(), null);
        }

        if (showDir == ShowDir.left)
        {
            keyWordTransformFather.SetAsFirstSibling();
        }
        else
        {
            keyWordTransformFather.SetAsLastSibling();
        }

        KeyWord.ReplaceTalentInfo(skillDes);
        frame.SetAsLastSibling();
    }

    /// <summary>
    /// Both arguments are translation keys: the name resolves through the Lean component and the
    /// description through GetTranslationText.
    /// </summary>
    public void Refresh(string tipName, string tipDes)
    {
        nameTextLean.enabled = true;
        nameTextLean.TranslationName = tipName;

        AddBaseDesNoBackground(LeanLocalization.GetTranslationText(tipDes, null, true), baseTran);
    }

    /// <summary>
    /// Shows the texts as given; the Lean component is disabled so it cannot overwrite nameText.
    /// </summary>
    public void Refresh(bool tranlated, string tipName, string tipDes)
    {
        nameTextLean.enabled = false;
        nameText.text = tipName;

        AddBaseDesNoBackground(tipDes, baseTran);
    }

    /// <summary>
    /// Talent tip: the name is translated once into nameText, and the description is tinted with
    /// textColor before its values and numbers are formatted.
    /// </summary>
    public void RefreshTalent(DataTalent dataTalent, Color textColor, ShowDir showDir, bool keyWord, string extraDes)
    {
        nameTextLean.enabled = false;
        nameText.text = LeanLocalization.GetTranslationText(dataTalent.Name, null, true);

        skillDes = AddBaseDesNoBackgroundTalent(LeanLocalization.GetTranslationText(dataTalent.Des, null, true), baseTran);
        skillDes.color = textColor;

        skillDes.text = TalentSlot.FormatDescription(skillDes, dataTalent);
        skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);


        if (keyWord)
        {
            KeyWord.CreateKeyWord(skillDes.GetComponent<TextMeshProUGUI>(), keyWordTransformFather.gameObject);
        }
        else
        {
            KeyWord.CreateKeyWord(skillDes.GetComponent<TextMeshProUGUI>(), null);
        }

        // The unit lookup runs before extraDes is appended, so text in extraDes is neither
        // keyworded nor checked for unit references.
        DataShipUnit unit = KeyWord.ReplaceUnitInfo(skillDes);

        if (!string.IsNullOrEmpty(extraDes))
        {
            // The extra text follows a blank line, e.g. "Deals 5" plus "Locked" becomes "Deals
            // 5\n\nLocked".
            skillDes.text += "\n\n" + extraDes;
        }

        // Unlike the unit path, a referenced unit opens a tip only when the showKeyWord setting is
        // on, and it passes the panel's target along.
        if (unit != null && Define.systemValue.showKeyWord)
        {
            ItemTipsPanel t = transform.parent.GetComponent<ItemTipsPanel>();
            t.CreateTip(unit, showDir, t.target);
        }


        if (showDir == ShowDir.left)
        {
            keyWordTransformFather.SetAsFirstSibling();
        }
        else
        {
            keyWordTransformFather.SetAsLastSibling();
        }
    }


    /// <summary>
    /// Achievement name and description are used as returned, without translation; the progress bar
    /// is added only when max is nonzero, so the default 0 omits it.
    /// </summary>
    public void RefreshAchievement(AchievementData achievementData, ShowDir showDir, int cur = 0, int max = 0)
    {
        nameTextLean.enabled = false;
        nameText.text = achievementData.GetName();

        skillDes = AddBaseDesNoBackgroundTalent(achievementData.GetDes(), baseTran);
        skillDes.text = RareColor.ReplayceNumColor(skillDes.text, RareColor.treasureNumColor);

        if (max != 0)
        {
            AddSlider(cur, max, baseTran);
        }
    }



    /// <summary>
    /// Centering shift computed by Limit for the chosen side; it stays zero until Limit runs.
    /// </summary>
    public Vector3 offset;
}
