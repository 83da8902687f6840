/*
 * Holds two showcase sub-panels, pilots and talents, and switches between them with a two-button
 * select group. A flag records which showcase is on screen. Show always reopens on the pilot
 * showcase, resets the flag and hides other panels against FilePath.dicBasePanel. Closing goes
 * through a LoadPanel, which hides this panel and then shows all panels again.
 */
using Lean.Localization;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PilotDicInfoPanel : BasePanel
{
    public PilotShowCasePanel pilotShowCasePanel;
    public TalentShowCasePanel talentShowCasePanel;
    /// <summary>
    /// False while the pilot showcase is shown and true while the talent showcase is, so a click on
    /// the tab already open changes nothing.
    /// </summary>
    private bool switchButton=false;
    public ButtonSelectGroup selectGroup;
    public override void Show()
    {
        base.Show();
        selectGroup.SetSelected(0);
        pilotShowCasePanel.Show();
        talentShowCasePanel.HideImmediately();
        switchButton = false;
        Singleton<UIManager>.Instance().HidePanelsImmediately(this, FilePath.dicBasePanel);
    }
    protected override void OnClick(string btnName)
    {
        if (btnName == "PilotButton")
        {
            if (switchButton == true)
            {
                selectGroup.SetSelected(0);
                pilotShowCasePanel.Show();
                talentShowCasePanel.Hide();
                switchButton = false;
            }
            return;
        }
        if (btnName == "TalentButton")
        {
            if (switchButton == false)
            {
                selectGroup.SetSelected(1);
                talentShowCasePanel.Show();
                pilotShowCasePanel.Hide();
                switchButton = true;
            }
            return;
        }
        if (btnName == "CloseButton")
        {
            // The LoadPanel opens on the Overlay layer. This panel hides only inside its ready
            // callback, and the load callback brings panels back through ShowAllPanel(this).
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (LoadPanel loadPanel) =>
            {
                Hide();
                loadPanel.Init(() => {
                    Singleton<UIManager>.Instance().ShowAllPanel(this);
                }, 0.2f, 0.1f, 0.2f, 0);
                
            }, false);
            return;
        }
    }
}
