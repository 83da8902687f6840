/// <summary>
/// Comparison kinds as enum values, used to pick how two values compare.
/// </summary>
public enum CompareTag
{
    Equal, Greater, Less, GreaterEqual, LessEqual, NotEqual
}
