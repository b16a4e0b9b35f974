namespace Lantedor.Platform.Windows.Controls.Search.Enumerations
{
    /// <summary>
    /// The kinds of cardholder the search's 'Cardholder type' filter offers.
    /// </summary>
    public enum SearchCardholderTypes
    {
        Cardholder,
        Visitor
    }
}
