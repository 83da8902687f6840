/// <summary>
/// Empty marker interface; CommonTips is one type that implements it.
/// </summary>
public interface IHideIgnore
{
}
