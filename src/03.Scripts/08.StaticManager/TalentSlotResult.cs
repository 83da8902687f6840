/*
 * Displays one talent icon in a result slot: a lock overlay with the level when locked, and a
 * hover tooltip with a range preview. Init hooks the pointer handlers and calls RefreshInfo.
 * SignSkill links a TalentSkill in both directions, so the tooltip can add its extra description
 * and RangeEffectManager can draw its range.
 */
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TalentSlotResult : MonoBehaviour
{
    public Sprite unlockSprite;
    public SelectableExtension selectableExtension;
    public TextMeshProUGUI unlockLVText;
    public GameObject unlockObj;
    public ShowDir showDir = ShowDir.down;
    public Sprite talentSprite;
    public Sprite randomSprite;
    public int unlockLV;
    public bool unlock;
    public Image baseImage;
    public Image underImage;
    public DataTalent dataTalent;
    private string translatedName;
    private string translatedDes;
    public TalentSkill talentSkill;
    public TextMeshProUGUI processText;

    public void Init(DataTalent dataTalent, int unlockLV, bool unlock)
    {
        selectableExtension = GetComponent<SelectableExtension>();

        selectableExtension.AddPointEnter(OnPointEnter);
        selectableExtension.AddPointExit(OnPointExit);

        processText.text = null;

        RefreshInfo(dataTalent, unlockLV, unlock);
    }

    public void SignSkill(TalentSkill talentSkill)
    {
        this.talentSkill = talentSkill;
        this.processText.text = null;
        this.talentSkill.slotResult = this;

        // Runs the skill's count callback right away, with slotResult already pointing at this
        // slot.
        this.talentSkill.count.callback?.Invoke();
    }

    public void Blink()
    {
        Singleton<UIManager>.Instance().ImageEffect(baseImage, 2, 0.5f);
    }

    /// <summary>
    /// Keeps the stored unlockLV and unlock flag and changes only the talent.
    /// </summary>
    public void RefreshInfo(DataTalent dataTalent)
    {
        RefreshInfo(dataTalent, unlockLV, unlock);
    }

    public void RefreshInfo(DataTalent dataTalent, int unlockLV, bool unlock)
    {
        this.dataTalent = dataTalent;
        this.unlockLV = unlockLV;
        this.unlock = unlock;

        // A locked slot shows the lock object with text such as "LV:5" and the lock sprite, then
        // returns before underImage or the icon are touched.
        if(unlock)
        {
            unlockObj.SetActive(false);
        }
        else
        {
            unlockObj.SetActive(true);
            unlockLVText.text = "LV:" + unlockLV;
            baseImage.sprite = unlockSprite;

            return;
        }

        if (dataTalent == null)
        {
            baseImage.sprite = unlockSprite;
            return;
        }

        // Type 1 uses randomSprite and type 2 uses talentSprite under the icon; any other type
        // leaves underImage as it was. The icon loads from FilePath.iconTalent joined with the
        // talent's Image name.
        if (dataTalent.Type == 1)
        {
            underImage.sprite = randomSprite;
        }
        else if (dataTalent.Type == 2)
        {
            underImage.sprite = talentSprite;
        }

        baseImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconTalent + dataTalent.Image);
    }

    void OnPointEnter()
    {
        if (dataTalent == null)
            return;

        // Extra text comes from the linked skill, or is null without one; type-1 talents pass true
        // to CreateTipTalent, all others false.
        string extraDes = talentSkill != null ? talentSkill.GetExtraDes() : null;

        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            if (dataTalent.Type == 1)
            {
                panel.CreateTipTalent(dataTalent, true, showDir, extraDesc: extraDes);
            }
            else
            {
                panel.CreateTipTalent(dataTalent, false, showDir, extraDesc: extraDes);
            }

            panel.SetPos(transform.position, GetComponent<RectTransform>(), 1.5f);

            if (talentSkill != null)
            {
                Singleton<RangeEffectManager>.Instance().SetRangeEffect(this.talentSkill);
            }
        }, false);
    }

    void OnPointExit()
    {
        if (dataTalent == null)
            return;
    
        // Clears the range preview shown on enter along with the tooltip.
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        Singleton<RangeEffectManager>.Instance().ClearRangeEffect();
    }
}
