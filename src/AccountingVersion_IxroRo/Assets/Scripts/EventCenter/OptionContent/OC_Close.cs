/// <summary>
/// Overrides nothing, so every step uses the base OptionContent behaviour unchanged.
/// </summary>
public class OC_Close : OptionContent
{
}
