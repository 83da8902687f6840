/*
 * Shows a short-lived tip: each Init overload fills the title and sometimes the description,
 * looking text up through LeanLocalization unless the bool overloads are used, then schedules
 * DestroyThis after 2 seconds. Clicking the panel closes it early, and DestroyThis plays the hide
 * before destroying the object.
 */
using System.Collections;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TipsPanel : BasePanel, IHideIgnore
{
    private TextMeshProUGUI titleText;
    private TextMeshProUGUI desText;
    private UIAAHideController hideController;

    protected override void Awake()
    {
        base.Awake();
        titleText = GetController<TextMeshProUGUI>("TitleText");
        desText = GetController<TextMeshProUGUI>("DesText");
        hideController = GetComponent<UIAAHideController>();
    }

    public void Init(string title)
    {
        titleText.text = LeanLocalization.GetTranslationText(title);
        Invoke("DestroyThis", 2);
    }

    public void Init(string title, string des, string[] desTokens)
    {
        titleText.text = LeanLocalization.GetTranslationText(title);
        string desTranslation = LeanLocalization.GetTranslationText(des);

        // The translated description is a format string, so "{0} coins" with tokens ["5"] becomes
        // "5 coins"; ToArray yields an object array that fills the format arguments.
        desText.text = string.Format(desTranslation, new ArrayList(desTokens).ToArray());
        Invoke("DestroyThis", 2);
    }

    public void Init(string title, string des)
    {
        titleText.text = LeanLocalization.GetTranslationText(title);
        desText.text = LeanLocalization.GetTranslationText(des);
        Invoke("DestroyThis", 2);
    }

    /// <summary>
    /// The bool is not read; it only selects this overload, which shows the text as given.
    /// </summary>
    public void Init(bool translated, string title, string des)
    {
        titleText.text = title;
        desText.text = des;
        Invoke("DestroyThis", 2);
    }

    public void Init(bool translated, string title)
    {
        titleText.text = title;
        Invoke("DestroyThis", 2);
    }

    protected override void OnClick(string btnName)
    {
        // Only a button named like this panel's GameObject closes it.
        if (btnName == gameObject.name)
        {
            DestroyThis();
        }
    }

    private void DestroyThis()
    {
        // Hide's return value is the delay in seconds before the GameObject is destroyed.
        Invoke("DestroyThisOver", hideController.Hide());
    }

    private void DestroyThisOver()
    {
        Destroy(gameObject);
    }
}
