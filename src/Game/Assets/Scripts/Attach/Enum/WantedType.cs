/// <summary>
/// Its only named value is HistoryBossFight, which is -1.
/// </summary>
public enum WantedType
{
    HistoryBossFight = -1
}
