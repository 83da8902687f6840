/*
 * Restyles a talent slot and shows talent tooltips on hover. RefreshInfo stores a talent record,
 * picks sprites and text colors by its Type, and shows a required-level badge when the talent is
 * locked. SetUnlockLVDes instead shows an empty slot carrying only a level badge. If hover is
 * enabled at Awake, pointer enter opens the shared tips panel with the localized name and
 * formatted description, and pointer exit hides that panel without destroying it.
 */
using System.Collections;
using Lean.Localization;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class TalentSlot : MonoBehaviour
{
    public DataTalent dataTalent;
    public bool canhover = true;
    public SelectableExtension selectableExtension;
    public TextMeshProUGUI unlockLVText;
    public GameObject unlockObj;
    public GameObject selectedObj;
    public Sprite unlockAndEmpty;
    public Image underImage;
    public Image baseImage;
    private string translatedName;
    private string translatedDes;
    public TextMeshProUGUI talentTitle;
    public TextMeshProUGUI talentDes;
    public Sprite talentSprite;
    public Sprite randomSprite;
    public Color talentTitleColor;
    public Color talentDesColor;
    public Color randomTitleColor;
    public Color randomDesColor;
    public SpriteState talentSpriteState;
    public SpriteState randomSpriteState;
    public int unlockLimit;

    void Awake()
    {
        // canhover is read only here, so changing it after Awake neither adds nor removes the
        // hover handlers.
        if (canhover)
        {
            selectableExtension.AddPointEnter(OnPointEnter);
            selectableExtension.AddPointExit(OnPointExit);
        }
    }

    public void RefreshInfo(DataTalent dataTalent, bool unlock)
    {
        this.dataTalent = dataTalent;
        // The badge is hidden first so an earlier locked refresh cannot leave it visible. With a
        // null talent the slot keeps its previous sprites and colors, and hover shows nothing.
        unlockObj.SetActive(false);

        if (dataTalent != null)
        {
            // Type values other than 1 or 2 leave the previous styling in place.
            if(dataTalent.Type == 1)
            {
                selectableExtension.spriteState = randomSpriteState;
                underImage.sprite = randomSprite;
                talentTitle.color = randomTitleColor;
                talentDes.color = randomDesColor;
            }
            else if(dataTalent.Type == 2)
            {
                selectableExtension.spriteState = talentSpriteState;
                underImage.sprite = talentSprite;
                talentTitle.color = talentTitleColor;
                talentDes.color = talentDesColor;
            }

            if(!unlock)
            {
                unlockObj.SetActive(true);
                unlockLVText.text = "LV:" + dataTalent.UnlockLV;
            }

            baseImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconTalent + dataTalent.Image);
        }
    }

    public void SetUnlockLVDes(int limit)
    {
        unlockObj.SetActive(true);
        unlockLVText.text = "LV:" + limit;
        baseImage.sprite = unlockAndEmpty;
    }

    void OnPointEnter()
    {
        // A slot whose stored talent is null opens no tip.
        if (dataTalent == null) return;
        translatedName = LeanLocalization.GetTranslationText(dataTalent.Name);
        translatedDes = FormatDescription(LeanLocalization.GetTranslationText(dataTalent.Des), dataTalent);

        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel)=>
        {
            panel.CreateTip(true, translatedName, translatedDes, ShowDir.up);
            panel.SetPos(transform.position, GetComponent<RectTransform>(), 1.5f);
        }, false);
    }

    void OnPointExit()
    {
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    public static string FormatDescription(string text, DataTalent dataTalent)
    {
        // Args fill the placeholders in order, so "Gain {0}% damage" with Args [10] gives "Gain
        // 10% damage". Replace then turns each literal backslash-n pair into a real line break.
        object[] formatArgs = ArrayList.Adapter(dataTalent.Args).ToArray(typeof(object)) as object[];

        try
        {
            return string.Format(text, formatArgs).Replace("\\n", "\n");
        }
        catch (System.Exception)
        {
            DebugLog.LogError(dataTalent.ID);
            throw;
        }
    }

    /// <summary>
    /// Works like the string overload but takes the format from the label's current text and leaves
    /// the label unchanged.
    /// </summary>
    public static string FormatDescription(TextMeshProUGUI text, DataTalent dataTalent)
    {
        object[] formatArgs = ArrayList.Adapter(dataTalent.Args).ToArray(typeof(object)) as object[];

        try
        {
            return string.Format(text.text, formatArgs).Replace("\\n", "\n");
        }
        catch (System.Exception)
        {
            DebugLog.LogError(dataTalent.ID);
            throw;
        }
    }
}
