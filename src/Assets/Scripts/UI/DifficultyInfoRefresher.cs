/*
 * Lists the difficulty rules up to a given level, one localized line per level, on a canvas put
 * into the UI sorting layer at order 10.
 */
using DG.Tweening;
using Lean.Localization;
using UnityEngine;

public class DifficultyInfoRefresher : BasePanel
{
    /// <summary>
    /// 难度信息
    /// </summary>
    public TMPro.TextMeshProUGUI difficultyInfo;
    private int lv;
    Canvas canvas;
    protected override void Awake()
    {
        base.Awake();
        canvas = GetComponent<Canvas>();
        canvas.sortingLayerName = "UI";
        canvas.sortingOrder = 10;
    }

    public override void Show()
    {
        base.Show();
        // With no wanted process there is no level to read, so the text keeps its previous
        // contents.
        if (WantedManager.Instance().wantedProcess != null)
        {
            RefreshDifficultyInfo();
        }
    }

    public void RefreshDifficultyInfo()
    {
        lv = WantedManager.Instance().wantedProcess.processAdvance.lv;
        RefreshDifficultyInfo(lv);
    }

    public void RefreshDifficultyInfo(int lv)
    {
        gameObject.SetActive(true);
        this.lv = lv;

        difficultyInfo.text = null;
        // Lines accumulate: lv 3 appends keys DiffcultyString_1 to _3, each formatted with 3. A lv
        // of 0 or less leaves the text empty.
        for (int i = 1; i <= lv; i++)
        {
            difficultyInfo.text += string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/DiffcultyString_" + i), lv) + "\n";
        }
    }
}
