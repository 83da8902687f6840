/*
 * Plays the screen shown when the bounty process moves from one big phase to the next. Show reads
 * the current phase index from WantedManager, writes the current and next phase names and icons,
 * and lists each enemy of the current phase through WantedProcessChangeInfo. It rebuilds the
 * text-animator sequence so that the title, the upper text, each enemy's three lines and the lower
 * text type out in that order. Any button click closes the panel and starts a new search, which
 * raises processNewArea when it finishes.
 */
using System.Collections.Generic;
using Febucci.UI;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class WantedProcessChangePanel : BasePanel
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI desUp;
    public TextMeshProUGUI desDown;
    public GameObject blockPanel;
    public TextAnimatorPlayerSequnce sequnce;
    public TextAnimatorPlayer nameTextPlayer;
    public TextAnimatorPlayer desUpPlayer;
    public TextAnimatorPlayer desDownPlayer;
    public Image lvImage;
    public Image lvUpImage;

    private Animator animator;
    private VerticalLayoutGroup v;

    /// <summary>
    /// Info rows under the Infos layout; Show hides them all and then activates one for each enemy.
    /// </summary>
    public List<WantedProcessChangeInfo> infos = new List<WantedProcessChangeInfo>();

    protected override void Awake()
    {
        base.Awake();

        animator = GetComponent<Animator>();
        v = GetController<VerticalLayoutGroup>("Infos");
        // Overwrites the serialized player references with the components found on the three text
        // objects.
        nameTextPlayer = nameText.GetComponent<TextAnimatorPlayer>();
        desUpPlayer = desUp.GetComponent<TextAnimatorPlayer>();
        desDownPlayer = desDown.GetComponent<TextAnimatorPlayer>();
    }

    public override void Show()
    {
        base.Show();
        animator.Play("animation_wantedProcessChange 0");
        blockPanel.SetActive(true);

        var phase = WantedManager.Instance().wantedProcess.wantedPhases;

        // Both index and index + 1 are read from bigPhaseName and promoteIcon, so a next-phase
        // entry must exist.
        int index = phase.currentBigPhase;
        string current = LeanLocalization.GetTranslationText(phase.bigPhaseName[index]);
        string next = LeanLocalization.GetTranslationText(phase.bigPhaseName[index + 1]);
        lvImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + phase.promoteIcon[index]);
        lvUpImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + phase.promoteIcon[index + 1]);

        string pilotName = LeanLocalization.GetTranslationText(ShipDatasManager.Instance().currentPilotData.dataPilot.PilotTitle) + " - " + LeanLocalization.GetTranslationText(ShipDatasManager.Instance().currentPilotData.dataPilot.PilotName);
        nameText.text = string.Format(LeanLocalization.GetTranslationText("WantedProcessChangePanel/Name"), pilotName);
        desUp.text = string.Format(LeanLocalization.GetTranslationText("WantedProcessChangePanel/DesUp"), current);

        foreach (var item in infos)
        {
            item.gameObject.SetActive(false);
        }

        // The sequence order is fixed here; with two enemies it is name, upper text, six enemy
        // lines, then lower text, nine players in total.
        sequnce.textAnimatorPlayers.Clear();
        sequnce.textAnimatorPlayers.Add(nameTextPlayer);
        sequnce.textAnimatorPlayers.Add(desUpPlayer);
        for (int i = 0; i < phase.enemyIDs[index].Count; i++)
        {
            // Each row comes from UtilsClass.CreateResourcesByLowUse, given the infos list, the
            // layout's transform and the prefab path.
            var wantedProcessChangeInfo = UtilsClass.CreateResourcesByLowUse<WantedProcessChangeInfo>(infos, v.transform, FilePath.wantedProcessChangeInfo);
            var data = DataEnemyShipManager.Instance().GetDataByID(phase.enemyIDs[index][i]);
            wantedProcessChangeInfo.Refresh(data, sequnce.textAnimatorPlayers);
        }
        sequnce.textAnimatorPlayers.Add(desDownPlayer);
        desDown.text = string.Format(LeanLocalization.GetTranslationText("WantedProcessChangePanel/DesDown"), next);

        // Resets the sequence's listeners after the list is rebuilt, then restarts it from the
        // first player.
        sequnce.ClearAndResetListener();
        sequnce.Restart();

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "WantedProcessChange");
    }

    protected override void OnClick(string btnName)
    {
        // Every button closes the panel, and the search callback raises processNewArea.
        Hide();
        WantedManager.Instance().SearchWanted(() =>
        {
            EventCenter.Instance().EventTrigger(EventName.processNewArea);
        });
        // The blocker set active in Show is turned off here.
        blockPanel.SetActive(false);
    }
}
