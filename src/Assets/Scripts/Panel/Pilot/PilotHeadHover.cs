/*
 * Drives one pilot portrait button. Init sets the sprite, the lock overlay and a difficulty badge
 * from the pilot's static data and its save record. Hovering an unlocked head opens the shared
 * PilotHoverInfoPanel beside it, and after one second a coroutine opens the hover of that panel's
 * first talent slot. PointExit undoes all of this: it closes the talent hover, stops the coroutine
 * and hides the panel. OnDisable calls PointExit, so a head that gets hidden leaves no panel open.
 * A null pilot shows the default head and stays clickable, as PilotSelectPanel's random head does.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;
using TMPro;
using DG.Tweening;
using System.Collections;
using Tool.Database;

public class PilotHeadHover : MonoBehaviour
{
    public Image head;
    public ButtonExtension buttonExtension;
    private DataPilot dataPilot;
    public GameObject unlock;
    public TextMeshProUGUI unlockText;

    private TalentSlotAndDes talentSlotAndDesHover;
    private Coroutine coroutine;
    private RectTransform rect;

    public GameObject difficultyObj;
    public TextMeshProUGUI difficultyText;
    public GameObject difficultyGoldObj;
    public TextMeshProUGUI difficultyGoldText;
    public HoverTipsProperty tipsProperty_1;
    public HoverTipsProperty tipsProperty_2;
    void Awake()
    {
        buttonExtension.AddPointEnter(PointEnter);
        buttonExtension.AddPointExit(PointExit);
        rect = GetComponent<RectTransform>();
    }
    /// <summary>
    /// The action is optional. When one is given, old click listeners are cleared first, so a head
    /// that is initialised again fires only the newest callback. With no action, the existing
    /// listeners stay.
    /// </summary>
    public void Init(DataPilot dataPilot,System.Action<DataPilot> action=null)
    {
        this.dataPilot = dataPilot;

        if (action != null)
        {
            buttonExtension.ClearOnClick();
            buttonExtension.AddOnClick(() =>
            {
                action(dataPilot);
            });
        }
        // Both badges start hidden so a head that is initialised again keeps no badge from an
        // earlier pilot.
        difficultyObj.gameObject.SetActive(false);
        difficultyGoldObj.gameObject.SetActive(false);
        if (dataPilot == null)
        {
            head.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.pilotDefaultHead);
            unlock.gameObject.SetActive(false);
            head.color = Color.white;
            buttonExtension.image.raycastTarget = true;
            return;
        }
        head.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(dataPilot.Sprite);
        SaveDataPilot saveDataPilot = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().GetSaveDataPilot(dataPilot.ID);
        // The head is unlocked when UnlockLv is at or below the save's total ship level. For
        // example, UnlockLv 5 unlocks at total 7, but at total 4 the head shows "LV:5" and a black
        // tint.
        if (dataPilot.UnlockLv <= Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV())
        {
            unlock.gameObject.SetActive(false);
            head.color = Color.white;
            buttonExtension.image.raycastTarget = true;
            if (saveDataPilot != null && saveDataPilot.difficultySucc >= 0)
            {
                if (saveDataPilot.difficultySucc == Define.difficultyLimit)
                {
                    difficultyGoldObj.gameObject.SetActive(true);
                    difficultyGoldText.text = saveDataPilot.difficultySucc.ToString();
                }
                else
                {
                    difficultyObj.gameObject.SetActive(true);
                    difficultyText.text = saveDataPilot.difficultySucc.ToString();
                }
            }
                
        }
        else
        {
            unlock.gameObject.SetActive(true);
            unlockText.text = "LV:" + dataPilot.UnlockLv;
            head.color = Color.black;
            // Turning off raycastTarget on the button image stops it catching pointer events, and
            // the active unlock overlay also makes PointEnter and PointExit return early.
            buttonExtension.image.raycastTarget = false;
        }

        // The badge is set here for any pilot with a save record, whether locked or not, and the
        // tooltip text is built. A missing record or a negative difficultySucc shows no badge.
        if (saveDataPilot == null || saveDataPilot.difficultySucc < 0)
        {
            return;
        }
        
        // A value exactly equal to Define.difficultyLimit uses the gold badge and tipsProperty_2,
        // and any other non-negative value uses the plain badge and tipsProperty_1. The tooltip is
        // the localized difficulty line, a newline, then the success-count line.
        if (saveDataPilot.difficultySucc == Define.difficultyLimit)
        {
            difficultyGoldObj.gameObject.SetActive(true);
            difficultyGoldText.text = saveDataPilot.difficultySucc.ToString();
            string str = string.Format(LeanLocalization.GetTranslationText("PilotSelectPanel/DifficultyDes"), difficultyGoldText.text);
            str += "\n" + string.Format(LeanLocalization.GetTranslationText("PilotSelectPanel/TimesDes"), saveDataPilot.succTimes);
            tipsProperty_2.SetDes(str);
        }
        else
        {
            difficultyObj.gameObject.SetActive(true);
            difficultyText.text = saveDataPilot.difficultySucc.ToString();
            string str = string.Format(LeanLocalization.GetTranslationText("PilotSelectPanel/DifficultyDes"), difficultyText.text);
            str += "\n" + string.Format(LeanLocalization.GetTranslationText("PilotSelectPanel/TimesDes"), saveDataPilot.succTimes);
            tipsProperty_1.SetDes(str);
        }
    }

    private void PointEnter()
    {
        if (dataPilot == null)
        {
            return;
        }
        if (unlock.gameObject.activeSelf == true)
        {
            return;
        }
        // The panel opens on the System layer. Its ready callback sets the panel to follow this
        // head, places it at the head's position, closes any talent hover still open, and keeps
        // the panel's first talent slot for the delayed hover.
        Singleton<UIManager>.Instance().ShowPanel<PilotHoverInfoPanel>(FilePath.pilotHoverInfoPanel, UI_Layer.System, (PilotHoverInfoPanel panel) =>
        {
            panel.Init(dataPilot, transform);
            panel.transform.position = transform.position;

            if (talentSlotAndDesHover != null)
            {
                talentSlotAndDesHover.PointExit();
            }
            // This expects the panel to have at least one talent slot; PilotHoverInfoPanel.Refresh
            // always fills one from the pilot's Talent.
            talentSlotAndDesHover = panel.talentSlots[0];
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            // StartCoroutine is not allowed on an inactive or disabled behaviour, so the delayed
            // hover is only scheduled while this head is live.
            if (this.enabled && gameObject.activeInHierarchy)
            {
                coroutine = StartCoroutine(TalentHoverDelay());
            }


        },false);
    }
    private IEnumerator TalentHoverDelay()
    {
        yield return StaticTool.WaitForSeconds(1f);

        if (talentSlotAndDesHover != null)
        {
            talentSlotAndDesHover.OtherPointEnterMe(transform,rect);
        }
    }
    /// <summary>
    /// PointExit skips locked heads, the same check PointEnter makes, so leaving a locked head does
    /// not hide the shared hover panel.
    /// </summary>
    private void PointExit()
    {
        if (unlock.gameObject.activeSelf == true)
        {
            return;
        }
        if (talentSlotAndDesHover != null)
        {
            talentSlotAndDesHover.PointExit();
        }
        // The reference is cleared so a later PointEnter doesn't call PointExit again on a slot
        // already closed here.
        talentSlotAndDesHover = null;

        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        Singleton<UIManager>.Instance().HidePanel(FilePath.pilotHoverInfoPanel);
    }
    void OnDisable()
    {
        PointExit();
    }
    /// <summary>
    /// OnDestroy stops any pending talent-hover coroutine so it cannot run against a destroyed
    /// head.
    /// </summary>
    void OnDestroy()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }
}
