/*
 * Modes Standard and Compact follow None, the zero default value.
 */
namespace TelroTo.Business.Model.Serialization.ProductList.V1
{
    public enum SecurityCenterMode
    {
        None,
        Standard,
        Compact
    }
}
