/*
 * Shows a monster's localized name and yell line, then hides itself once the given time has
 * passed.
 */
using DG.Tweening;
using Lean.Localization;
using TMPro;
using UnityEngine;

public class MonsterYellPanel : BasePanel
{
    private TextMeshProUGUI yell, nameText;
    private Canvas canvas;

    protected override void Awake()
    {
        base.Awake();
        canvas = GetComponent<Canvas>();

        nameText = GetController<TextMeshProUGUI>("Name");
        yell = GetController<TextMeshProUGUI>("Yell");
        canvas.sortingLayerName = "UI";
    }

    public void Init(string name, string yellString, float time)
    {
        nameText.text = LeanLocalization.GetTranslationText(name);
        yell.text = LeanLocalization.GetTranslationText(yellString);
        float value = 0;
        // A dummy 0-to-1 tween acts as the timer; SetUpdate(true) lets it run independently of
        // Time.timeScale. Hide kills it, so hiding early stops the timer.
        tween = DOTween.To(() => value, end => value = end, 1, time).SetUpdate(true).OnComplete(Hide);
    }

    public override void Hide()
    {
        base.Hide();
        if (tween != null) tween.Kill();
    }
}
