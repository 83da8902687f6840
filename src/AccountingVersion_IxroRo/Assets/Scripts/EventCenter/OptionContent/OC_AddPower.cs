/// <summary>
/// 增加指定的Power，参数<br/>
/// [0]增加的数值<br/>
/// [1]增加的次数
/// </summary>
public class OC_AddPower : OptionContent
{
    public override void Do()
    {
        // Both the value args[0] and the count args[1] go into the next description, in that
        // order, before any weight is added.
        AddNextDesTranslatedRalace(args[0].ToString());
        AddNextDesTranslatedRalace(args[1].ToString());
        // Adds args[0] as a weight args[1] times, e.g. [5, 3] adds three weights of 5; a count of
        // 0 or less adds none.
        for (int i = 0; i < args[1]; i++)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(args[0]);
            Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), args[0]));
        }
    }
}
