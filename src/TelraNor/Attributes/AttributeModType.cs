/*
 * How a modifier changes an attribute. The values are also the default order in which an
 * attribute applies its modifiers: flat amounts first, then percentage adds, then percentage
 * multipliers.
 */
namespace TelraNor.Attributes
{
    public enum AttributeModType
    {
        Flat = 100,
        PercentAdd = 200,
        PercentMult = 300
    }
}
