/// <summary>
/// Races Human 0 to Treant 3; All is 9, Tutorial 10, leaving 4–8 unnamed.
/// </summary>
public enum Race
{
    Human,AI,Animal,Treant,All = 9,Tutorial = 10
}
