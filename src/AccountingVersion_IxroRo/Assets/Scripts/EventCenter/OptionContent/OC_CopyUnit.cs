/*
 * Hangs the option up and opens the unit selection panel. The panel calls Copy with the picked
 * units, and its finish and cancel callbacks end or cancel the event.
 */
using System.Collections.Generic;

/// <summary>
/// 复制指定生物
/// </summary>
public class OC_CopyUnit : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
          {
              panel.Init(null, Copy, ToEventOver, ToEventCancel, option.des, 1, true);
          });
    }
    /// <summary>
    /// Each chosen unit is cloned and added once, so an empty list adds nothing.
    /// </summary>
    void Copy(List<UnitData> unitDatas)
    {        
        foreach (var unit in unitDatas)
        {
            var clone = Utils.UtilsClass.Clone(unit);
            Singleton<ItemManager>.Instance().AddItem(clone);
        }
    }
}
