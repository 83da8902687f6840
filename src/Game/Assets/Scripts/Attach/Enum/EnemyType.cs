/// <summary>
/// Enemy tiers; Normal is an alias with the same value as Nomal, which is 0.
/// </summary>
public enum EnemyType
{
    Nomal, Elite, Boss, Normal = Nomal
}
