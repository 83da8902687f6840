/*
 * Switches between achievement and statistic tabs inside one panel. Show always opens on the
 * achievement tab. Clicking a tab that is already open does nothing. Closing hides the panel
 * behind a LoadPanel, whose callback restores the other panels.
 */
using UnityEngine;
using DG.Tweening;
using Tool.Database;
using Lean.Localization;
using UnityEngine.Events;

public class StatisticAndAchievementInfoPanel : BasePanel
{
    public AchievementDicPanel achievementDicPanel;
    public StatisticDicPanel statisticDicPanel;
    /// <summary>
    /// False while the achievement tab is open and true for the statistic tab. OnClick checks it so
    /// that re-clicking the open tab does not replay Show and Hide.
    /// </summary>
    bool switchButton = false;
    public ButtonSelectGroup selectGroup;
    public override void Show()
    {
        base.Show();
        // Index 0 is the achievement button and index 1 the statistic button, matching the choices
        // in OnClick.
        selectGroup.SetSelected(0);
        achievementDicPanel.Show();
        statisticDicPanel.HideImmediately();
        switchButton = false;
        Singleton<UIManager>.Instance().HidePanelsImmediately(this, FilePath.dicBasePanel);
    }
    protected override void OnClick(string btnName)
    {
        if (btnName == "Achievement")
        {
            if (switchButton == true)
            {
                selectGroup.SetSelected(0);
                achievementDicPanel.Show();
                statisticDicPanel.Hide();
                switchButton = false;
            }
        }
        else if (btnName == "Statistic")
        {
            if (switchButton == false)
            {
                selectGroup.SetSelected(1);
                statisticDicPanel.Show();
                achievementDicPanel.Hide();
                switchButton = true;
            }

        }
        else if (btnName == "CloseButton")
        {
            // The hide happens inside the LoadPanel's ready callback, so this panel disappears
            // only once the overlay is shown. The Init callback then calls ShowAllPanel with this
            // panel.
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                Hide();
                loadPanel.Init(() =>
                {
                    Singleton<UIManager>.Instance().ShowAllPanel(this);
                }, 0.2f, 0.1f, 0.2f, 0);
            }, false);
        }
    }


}
