/*
 * Shows a battle tip and hides it after a delay, using an empty 0-to-1 tween as a timer.
 * SetUpdate(true) makes the timer count unscaled time, so it still runs out when time is scaled
 * down; each Refresh kills the old timer and starts the countdown again.
 */
using DG.Tweening;
using TMPro;

/// <summary>
/// 战斗中的回合/胜负提示，显示time秒后隐藏
/// </summary>
public class BattleTips : BasePanel
{
    private TextMeshProUGUI text;

    protected override void Awake()
    {
        base.Awake();
        text = GetController<TextMeshProUGUI>("Text");
    }

    public void Refresh(float time)
    {
        tween?.Kill();
        float value = 0;
        tween = DOTween.To(() => value, end => value = end, 1, time).SetUpdate(true).OnComplete(Hide);
    }

    public void Refresh(string text, float time)
    {
        this.text.text = text;
        Refresh(time);
    }
}
