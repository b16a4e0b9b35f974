/*
 * States whether fields are being converted for printing, for exporting, or for neither.
 */
namespace Lantedor.Synergis.Windows.Data.Fields
{
    public enum ConversionMode
    {
        None,
        Printing,
        Exporting
    }
}
