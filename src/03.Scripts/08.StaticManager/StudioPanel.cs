/*
 * Splash panel that leads into the launcher. With Define.gameMaster false, Awake schedules Fade
 * after 2.1 seconds; Fade opens the load panel on the overlay layer, shows the launcher beneath
 * it, and hides this panel once the load panel finishes. With gameMaster true, Show goes straight
 * to the launcher.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StudioPanel: BasePanel 
{
    protected override void Awake()
    {
        base.Awake();

        if(!Define.gameMaster)
        {
            Invoke(nameof(Fade), 2.1f);
        }
    }

    public override void Show()
    {
        if (Define.gameMaster)
        {
            Hide();
            Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
            return;
        }

        base.Show();
    }

    private void Fade()
    {
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);

            loadPanel.Init(() =>
            {
                Hide();
            }, holdOn: 0.75f, fadeIn: 0.75f, fadeOut: 0.01f);
        },
        false);
    }
}
