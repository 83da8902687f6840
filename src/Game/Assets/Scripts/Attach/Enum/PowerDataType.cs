/// <summary>
/// Three power value kinds: Power 0, PowerExtra 1, PowerAdded 2.
/// </summary>
public enum PowerDataType
{
    Power,
    PowerExtra,
    PowerAdded
}
