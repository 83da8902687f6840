/// <summary>
/// 展示用部件格子：加在部件格子（UI/Item/UnitCell）上，只显示和悬浮提示，未解锁时变黑
/// </summary>
public class ShowCaseUnitCell : BasePanel
{
    public ItemCell itemCell;
    public ShowDir showDir = ShowDir.right;
    private bool unlock;

    protected override void Awake()
    {
        base.Awake();
        // Replaces any inspector value with the ItemCell on the same object and hooks that cell's
        // hover events.
        itemCell = GetComponent<ItemCell>();
        itemCell.buttonExtension.AddPointEnter(OnPointEnter);
        itemCell.buttonExtension.AddPointExit(OnPointExit);
    }

    public void Refresh(UnitData unitData, bool unlock)
    {
        this.unlock = unlock;
        // showDir is copied before Refresh so that this cell's chosen side applies to the unit's
        // tip.
        itemCell.showDir = showDir;
        itemCell.Refresh(unitData);
        itemCell.SetUnlock(unlock);
    }

    private void OnPointEnter()
    {
        // Locked units get no tip, but the exit event is still forwarded.
        if (unlock)
        {
            itemCell.OnPointEnter();
        }
    }

    private void OnPointExit()
    {
        itemCell.OnPointExit();
    }
}
