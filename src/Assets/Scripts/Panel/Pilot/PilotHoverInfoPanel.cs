/*
 * Shows a hover card for one pilot. Init stores the pilot and a target transform, and Refresh
 * fills the title, name, description, race text, portrait, race background and a single talent
 * slot. One frame later, Limit records how far the panel sits from the target. Update then keeps
 * that offset as the target moves, clamps the panel through UIAreaLimit, and hides the card once
 * the target GameObject is deactivated.
 */
using Lean.Localization;
using System.Collections;
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class PilotHoverInfoPanel : BasePanel
{
    public TMPro.TextMeshProUGUI pilotTitle;
    public TMPro.TextMeshProUGUI pilotName;
    public TMPro.TextMeshProUGUI pilotDes;
    public TMPro.TextMeshProUGUI pilotRace;
    public Image head;
    public Image background;
    public Transform talentBase;
    public List<TalentSlotAndDes> talentSlots;
    public Sprite race_0;
    public Sprite race_1;
    public Sprite race_2;
    public Sprite race_3;
    private DataPilot dataPilot;


    /// <summary>
    /// The panel's offset from the target is measured once in Limit. Until then follow is false, so
    /// Update does not move the panel.
    /// </summary>
    private Vector3 relatedPos;
    private bool follow;
    private Transform target;
    private void Update()
    {
        // Update moves and re-clamps the panel only when the current offset differs from the
        // stored one, so a target that stays still costs nothing per frame.
        if (follow && target != null && transform.position - target.position != relatedPos)
        {
            transform.position = target.position + relatedPos;
            
            

            Singleton<UIManager>.Instance().UIAreaLimit(this);
        }
        // Only the target's own activeSelf is checked. When it turns off, the target is dropped
        // and the panel hides.
        if (target != null && target.gameObject.activeSelf == false)
        {
            target = null;
            Hide();
        }
    }

    public void Init(DataPilot dataPilot, Transform target)
    {
        this.dataPilot = dataPilot;
        this.target = target;
        
        Refresh(dataPilot);
    }
    public void Refresh(DataPilot dataPilot)
    {
        this.dataPilot = dataPilot;
        gameObject.SetActive(true);

        pilotTitle.text = LeanLocalization.GetTranslationText(dataPilot.PilotTitle);
        pilotName.text = LeanLocalization.GetTranslationText(dataPilot.PilotName);
        pilotDes.text = LeanLocalization.GetTranslationText(dataPilot.PilotDes);
        pilotRace.text = PlayerPilotData.GetRaceText(dataPilot.Race);
        head.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(dataPilot.Sprite);
        // Race is stored as an int and compared with the cast enum values. A race that matches no
        // case keeps the background sprite from the previous pilot.
        switch (dataPilot.Race)
        {
            case (int)Race.Human:
                background.sprite = race_0;
                break;
            case (int)Race.AI:
                background.sprite = race_1;
                break;
            case (int)Race.Animal:
                background.sprite = race_2;
                break;
            case (int)Race.Treant:
                background.sprite = race_3;
                break;
        }

        // Only the pilot's single fixed Talent is passed on, wrapped in a list because
        // RefreshTalents takes a list.
        List<DataTalent> talents = new List<DataTalent>();
        DataTalent talent = DataTalentManager.Instance().GetDataByID(dataPilot.Talent);
        talents.Add(talent);

        RefreshTalents(talents);
        StartCoroutine(Limit());
    }
    /// <summary>
    /// Limit reads target.position before it yields, so a target must be set before Refresh runs,
    /// as Init does. At end of frame the panel's current position minus that earlier target
    /// position becomes relatedPos.
    /// </summary>
    private IEnumerator Limit()
    {
        Vector3 pre = target.position;
        yield return StaticTool.waitForEndOfFrame;
        if (target != null)
        {
            relatedPos = transform.position - pre;
            follow = true;
        }
        Singleton<UIManager>.Instance().UIAreaLimit(this);
    }
    /// <summary>
    /// Every slot is hidden first so RefreshTalent's search for an inactive slot hands them out in
    /// list order. talentBase is hidden when the list is empty.
    /// </summary>
    public void RefreshTalents(List<DataTalent> talents)
    {
        foreach (var item in talentSlots)
        {
            item.gameObject.SetActive(false);
        }

        if (talents.Count == 0)
        {
            talentBase.gameObject.SetActive(false);
        }
        else
        {
            talentBase.gameObject.SetActive(true);
        }
        foreach (var item in talents)
        {
            RefreshTalent(item, true, talentBase);
        }
    }
    /// <summary>
    /// RefreshTalent takes the first inactive slot. If every slot is active, it loads one from
    /// FilePath.talentSlotAndDes and adds it to talentSlots. It then moves the slot under baseTran,
    /// resets its scale and position, and activates it before Refresh.
    /// </summary>
    public TalentSlotAndDes RefreshTalent(DataTalent dataTalent, bool unlock, Transform baseTran)
    {
        TalentSlotAndDes talentSlotAndDes = null;
        foreach (var item in talentSlots)
        {
            if (item.gameObject.activeSelf == true)
            {
                continue;
            }
            else
            {
                talentSlotAndDes = item;
                break;
            }
        }
        if (talentSlotAndDes == null)
        {
            talentSlotAndDes = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.talentSlotAndDes).GetComponent<TalentSlotAndDes>();
            talentSlots.Add(talentSlotAndDes);
        }
        talentSlotAndDes.transform.SetParent(baseTran);
        talentSlotAndDes.transform.localScale = Vector3.one;
        talentSlotAndDes.transform.localPosition = Vector3.zero;
        
        talentSlotAndDes.gameObject.SetActive(true);
        talentSlotAndDes.Refresh(dataTalent, unlock);

        return talentSlotAndDes;
    }
}
