/// <summary>
/// Three drag states: notDragging, which is the default 0, dragging, and dragBack.
/// </summary>
public enum DragStatus
{
    notDragging, dragging, dragBack
}
