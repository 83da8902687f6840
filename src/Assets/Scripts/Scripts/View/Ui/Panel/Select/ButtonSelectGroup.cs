/*
 * Every SetSelected overload resolves its argument to an index and ends in SetSelected(int). That
 * version stores the index and passes true to the matching member and false to all the others.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 按钮组：同一时间只有一个成员被选中，currentIndex为-1时没有选中
/// 成员来自members，为空时取子物体中的成员，SetSelected传入的新成员会加入组中
/// </summary>
public class ButtonSelectGroup : MonoBehaviour
{
    public List<ButtonSelectGroupMember> members = new List<ButtonSelectGroupMember>();
    public int currentIndex = -1;

    private List<ButtonSelectGroupMember> GetMembers()
    {
        if (members.Count == 0)
        {
            // Includes inactive children. The search runs only while the list is empty, so
            // children added later are not picked up.
            members = GetComponentsInChildren<ButtonSelectGroupMember>(true).ToList();
        }
        return members;
    }

    public void SetSelected(int index)
    {
        currentIndex = index;
        // An index that matches no member, such as -1 from ClearSet, deselects every member and is
        // still stored.
        for (int i = 0; i < GetMembers().Count; i++)
        {
            members[i].SetSelected(i == index);
        }
    }

    public void SetSelected(string memberName)
    {
        // FindIndex gives -1 when no member has that name, which clears the selection.
        SetSelected(GetMembers().FindIndex(member => member.gameObject.name == memberName));
    }

    public void SetSelected(ButtonSelectGroupMember member)
    {
        if (!GetMembers().Contains(member))
        {
            // A member from outside the group is appended, so its index is the old count.
            members.Add(member);
        }
        SetSelected(members.IndexOf(member));
    }

    public void ClearSet()
    {
        SetSelected(-1);
    }

    public ButtonSelectGroupMember GetCurrentSelect()
    {
        // Returns null for -1 and otherwise the member at the stored index.
        if (currentIndex == -1)
        {
            return null;
        }
        return members[currentIndex];
    }
}
