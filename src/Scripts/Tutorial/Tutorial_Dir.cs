/*
 * Shows a one-click explanation when an added item's formatted description passes
 * KeyWord.CheckKeyword against the five direction keywords, and marks the tutorial over at that
 * moment.
 */
using UnityEngine;

public class Tutorial_Dir : TutorialBasePanel
{
    public GameObject content;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        content.gameObject.SetActive(false);
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.addItem, SetActive);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.addItem, SetActive);
    }

    void SetActive(UnitData unitData)
    {
        // Items that fail the check leave the panel waiting for the next addItem.
        if (!KeyWord.CheckKeyword(UnitData.FormatDescription(unitData.GetData()), new[] { "KeyWord/Near", "KeyWord/Back", "KeyWord/Front", "KeyWord/Up", "KeyWord/Down" }))
        {
            return;
        }

        tutorial.SetOver();
        content.gameObject.SetActive(true);
        ReselectCurrentActive();
    }
}
