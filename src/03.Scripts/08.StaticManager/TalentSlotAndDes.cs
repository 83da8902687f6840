/*
 * Shows one talent's name and description and, on hover, a tooltip in the shared item tips panel.
 * Refresh stores the talent and unlock flag that PointEnter, PointExit and OtherPointEnterMe
 * check, so a tooltip appears only for a present, unlocked talent. Refresh also keeps the plain
 * formatted description in rawDes, plus any unit info pulled from the keyword text, for use in
 * those tooltips.
 */
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class TalentSlotAndDes: MonoBehaviour
{
    public TalentSlot talentSlot;

    public TextMeshProUGUI talentName;

    public TextMeshProUGUI des;

    public Image baseSprite;

    public SelectableExtension selectableExtension;

    /// <summary>
    /// Description after FormatDescription but before number colouring and keyword replacement; it
    /// is the tooltip text. It is not reset for null or locked talents, but the hover checks skip
    /// those cases.
    /// </summary>
    private string rawDes;

    private DataShipUnit dataShipUnit;
    private RectTransform rect;

    private void Awake()
    {
        selectableExtension.AddPointEnter(PointEnter);
        selectableExtension.AddPointExit(PointExit);

        rect = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Opens this slot's tooltip anchored to another element's baseTran and rectTran in the given
    /// direction, passing 1.5 to SetPos where the slot's own hover passes 2.
    /// </summary>
    public void OtherPointEnterMe(Transform baseTran, RectTransform rectTran, ShowDir showDir = ShowDir.left)
    {
        if(dataTalent == null || unlock == false)
        {
            return;
        }

        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            panel.CreateTip(rawDes, showDir, baseTran);

            if(dataShipUnit != null)
            {
                panel.CreateTip(dataShipUnit, showDir, baseTran);
            }

            panel.SetPos(baseTran.position, rectTran, 1.5f);
        }, false);
    }

    private void PointEnter()
    {
        if (dataTalent == null || unlock == false)
        {
            return;
        }

        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            panel.CreateTip(rawDes, ShowDir.left, transform);

            if (dataShipUnit != null)
            {
                panel.CreateTip(dataShipUnit, ShowDir.left, transform);
            }

            panel.SetPos(transform.position, rect, 2);
        }, false);
    }

    public void PointExit()
    {
        if (dataTalent == null || unlock == false)
        {
            return;
        }

        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    DataTalent dataTalent;
    bool unlock;
    public void Refresh(DataTalent dataTalent, bool unlock)
    {
        talentSlot.RefreshInfo(dataTalent, unlock);

        // Cleared up front, so unit info from an earlier talent does not survive when the new one
        // has none, or is null or locked.
        dataShipUnit = null;

        this.dataTalent = dataTalent;
        this.unlock = unlock;

        if(dataTalent == null)
        {
            if(unlock)
            {
                talentName.text = LeanLocalization.GetTranslationText("TalentPanel/TalentEmptyTitle");
                des.text = LeanLocalization.GetTranslationText("TalentPanel/TalentEmptyDes");
                des.text = RareColor.ReplayceNumColor(des.text, RareColor.treasureNumColor);
            }
            else
            {
                talentName.text = LeanLocalization.GetTranslationText("TalentPanel/TalentUnlock");
                des.text = "";
            }

            return;
        }

        if(unlock)
        {
            talentName.text = LeanLocalization.GetTranslationText(dataTalent.Name);

            rawDes = TalentSlot.FormatDescription(LeanLocalization.GetTranslationText(dataTalent.Des), dataTalent);
            des.text = rawDes;

            des.text = RareColor.ReplayceNumColor(des.text, RareColor.treasureNumColor);

            // The keyword list is reset before this description is scanned; ReplaceUnitInfo then
            // reads the des text component for a ship unit to show as a second tip.
            KeyWord.dataKeyWords.Clear();
            des.text = KeyWord.ReplaceKeyWord(des.text);
            dataShipUnit = KeyWord.ReplaceUnitInfo(des);
        }
        else
        {
            talentName.text = LeanLocalization.GetTranslationText(dataTalent.Name);
            des.text = "";
        }
    }

    public void SetUnlockLVDes(int limit)
    {
        talentSlot.SetUnlockLVDes(limit);
    }
}
