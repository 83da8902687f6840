/*
 * Shows the credits panel with two localized names in random order, makes sure the shared bar is
 * visible while it is shown, and adds one to achievement count 11001 on every Show. Any button
 * click opens a LoadPanel whose callback hides this panel at full black.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Lean.Localization;

public class NameListPanel : BasePanel
{
    public TextMeshProUGUI designanddev;

    /// <summary>
    /// True when the bar was already active before Show, so Hide only turns off a bar that Show
    /// turned on.
    /// </summary>
    bool activeBar;
    public override void Show()
    {
        base.Show();
        string designANDdev1 = LeanLocalization.GetTranslationText("NameListPanel/DesignAndDevName1");
        string designANDdev2 = LeanLocalization.GetTranslationText("NameListPanel/DesignAndDevName2");
        if (Utils.UtilsClass.SystemRandomBool())
        {
            designanddev.text = designANDdev1 + "   " + designANDdev2;
        }
        else
        {
            designanddev.text = designANDdev2 + "   " + designANDdev1;
        }
        if (!BarController.barController.gameObject.activeSelf)
        {
            activeBar = false;
            BarController.barController.gameObject.SetActive(true);
        }
        else
        {
            activeBar = true;
        }
        Singleton<AchievementManager>.Instance().AddCount(11001,1);
    }
    public override void Hide()
    {
        base.Hide();
        if (!activeBar)
        {
            BarController.barController.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// btnName is not checked, so every button starts the same closing transition.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, delegate (LoadPanel loadPanel)
        {
            loadPanel.Init(delegate ()
            {
               Hide();
            }, 0.4f, 0.3f, 0.2f);
        });
    }
}
