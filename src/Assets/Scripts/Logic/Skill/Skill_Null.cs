/// <summary>
/// A skill with no behavior beyond what ShipUnitSkill provides.
/// </summary>
public class Skill_Null : ShipUnitSkill
{
}
