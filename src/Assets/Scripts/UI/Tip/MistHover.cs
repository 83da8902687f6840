/*
 * Shows a tooltip with one fixed keyword while the pointer is over this element and hides it on
 * exit. The keyword is looked up once in Awake, and the hover handlers come from a
 * SelectableExtension on the same object.
 */
using TMPro;
using Tool.Database;
using UnityEngine;

/// <summary>
/// 迷雾关键词
/// </summary>
public class MistHover : MonoBehaviour
{
    public SelectableExtension selectableExtension;
    DataKeyWord keyWord;

    RectTransform rect;
    private void Awake()
    {
        selectableExtension = GetComponent<SelectableExtension>();
        selectableExtension.AddPointEnter(OnPointEnter);
        selectableExtension.AddPointExit(OnPointExit);
        keyWord = DataKeyWordManager.Instance().GetDataByID(105);

        rect = GetComponent<RectTransform>();
    }

    void OnPointEnter()
    {
        Singleton<UIManager>.Instance().ShowPanel(FilePath.itemTipsPanel, UI_Layer.System, (ItemTipsPanel panel) =>
        {
            panel.CreateTipOnlyKeyWord(ShowDir.right, transform, new DataKeyWord[] { keyWord });
            // The tip is placed half a unit to the right of the element.
            panel.SetPos(transform.position + Vector3.right * 0.5f, rect, 1f);
        }, false);
    }

    void OnPointExit()
    {
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
}
