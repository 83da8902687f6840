/*
 * On each added unit, passes the first skill argument to the player ship's SetMaxHP_Normal, then
 * blinks.
 */
using MoonFramework;
using Utils;

public class TS_UnitAddMaxHP : TreasureSkill,IAddAUnit
{
    public void OnAddAUnit(UnitData unitData)
    {
        //可能会多次触发
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(args[0]);
        Blink();
    }
}
