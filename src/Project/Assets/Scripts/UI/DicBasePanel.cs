/// <summary>
/// 图鉴：打开部件/宝物图鉴、驾驶员与特质、教程、统计与成就
/// 子界面打开时隐藏本界面，关闭时再显示
/// </summary>
public class DicBasePanel : BasePanel
{
    /// <summary>
    /// Each section button opens its panel behind a LoadPanel transition; all use the Middle layer
    /// except the tutorial panel, which goes on System.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        switch (btnName)
        {
            case "Dic":
                Open<DicPanel>(FilePath.dicPanel, UI_Layer.Middle);
                break;
            case "Pilot":
                Open<PilotDicInfoPanel>(FilePath.pilotDicInfoPanel, UI_Layer.Middle);
                break;
            case "Tutorial":
                Open<TutorialDicPanel>(FilePath.tutorialDicPanel, UI_Layer.System);
                break;
            case "Statistic":
                Open<StatisticAndAchievementInfoPanel>(FilePath.statisticAndAchievementInfoPanel, UI_Layer.Middle);
                break;
            case "CloseButton":
                // Hiding this panel and showing the launcher both happen in the callback given to
                // LoadPanel.Init, not right away.
                Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
                {
                    loadPanel.Init(() =>
                    {
                        Hide();
                        Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
                    }, 0.1f, 0.1f, 0.1f, 0f);
                });
                break;
        }
    }

    /// <summary>
    /// Shared opener: shows LoadPanel on the Overlay layer, and its Init callback shows T from path
    /// on the given layer; this panel itself is not hidden here.
    /// </summary>
    private void Open<T>(string path, UI_Layer layer) where T : BasePanel
    {
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(() =>
            {
                Singleton<UIManager>.Instance().ShowPanel<T>(path, layer);
            }, 0.2f, 0.1f, 0.2f);
        });
    }
}
