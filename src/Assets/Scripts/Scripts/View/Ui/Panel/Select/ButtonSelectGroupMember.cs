/*
 * Records whether a member is selected and shows or hides an optional mark object to match. The
 * mark may be left unassigned.
 */
using UnityEngine;

/// <summary>
/// 按钮组成员：选中时显示选中标记
/// </summary>
public class ButtonSelectGroupMember : MonoBehaviour
{
    public GameObject selectedMark;
    public bool selected;

    public void SetSelected(bool selected)
    {
        this.selected = selected;
        if (selectedMark != null)
        {
            selectedMark.SetActive(selected);
        }
    }
}
