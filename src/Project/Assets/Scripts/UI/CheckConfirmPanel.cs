/*
 * Modal confirm dialog. Init stores the text and callbacks, hides Cancel when nothing can be
 * declined, and decides whether the dialog should confirm itself. Show then either waits for a
 * click or runs the confirm path at once. OnClick clears both callbacks, hides the panel and only
 * then invokes the chosen one.
 */
using System.Linq;
using Lean.Localization;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 确认框
/// </summary>
public class CheckConfirmPanel : BasePanel
{
    private TextMeshProUGUI des;
    private Button cancelButton;
    private UnityAction confirmAction;
    private UnityAction cancelAction;
    /// <summary>
    /// Set by Init and consumed by the next Show.
    /// </summary>
    private bool autoConfirm;

    protected override void Awake()
    {
        base.Awake();
        des = GetController<TextMeshProUGUI>("Des");
        cancelButton = GetController<Button>("Cancel");
    }

    /// <summary>
    /// 通知：丢失或放弃存档进度的提示（Launcher的文字），或没有可拒绝的操作，只有确认
    /// </summary>
    private static readonly string[] noticeKeys = { "Launcher/SaveError", "Launcher/SaveErrorSaveBackUp", "Launcher/DeleteProcessTile" };

    /// <summary>
    /// text为已翻译的文字
    /// 询问（有确认操作、不是通知）带取消；isDoubleCheck的询问是二次确认，玩家关闭二次确认（systemValue.doubleCheck）后直接确认，doubleCheck为false时总是询问
    /// </summary>
    public void Init(string text, UnityAction confirmAction = null, bool isDoubleCheck = false, UnityAction cancelAction = null, bool doubleCheck = true)
    {
        des.text = text;
        this.confirmAction = confirmAction;
        this.cancelAction = cancelAction;
        // A notice has no confirm action, or text equal to the current translation of one of
        // noticeKeys. The match is exact, so the caller must pass that translation unchanged.
        bool notice = confirmAction == null || noticeKeys.Any(key => LeanLocalization.GetTranslationText(key) == text);
        cancelButton.gameObject.SetActive(!notice);
        // Example: isDoubleCheck true, doubleCheck true and systemValue.doubleCheck false give
        // auto-confirm; passing doubleCheck false, as the save deletion does, always asks.
        autoConfirm = isDoubleCheck && doubleCheck && !Define.systemValue.doubleCheck;
    }

    public override void Show()
    {
        base.Show();
        if (autoConfirm)
        {
            // Cleared before OnClick, so a later Show without a new Init does not confirm again.
            autoConfirm = false;
            OnClick("Confirm");
        }
    }

    protected override void OnClick(string btnName)
    {
        UnityAction action = null;
        switch (btnName)
        {
            case "Confirm":
                action = confirmAction;
                break;
            case "Cancel":
                action = cancelAction;
                break;
            default:
                return;
        }
        // Callbacks are cleared before Hide and Invoke, so each is used once, and a callback that
        // calls Init again keeps the callbacks it sets.
        confirmAction = null;
        cancelAction = null;
        Hide();
        action?.Invoke();
    }
}
