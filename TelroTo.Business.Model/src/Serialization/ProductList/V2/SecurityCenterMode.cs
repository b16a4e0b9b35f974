/*
 * Modes Standard and Compact follow None, the zero default value.
 */
namespace TelroTo.Business.Model.Serialization.ProductList.V2
{
    public enum SecurityCenterMode
    {
        None,
        Standard,
        Compact
    }
}
