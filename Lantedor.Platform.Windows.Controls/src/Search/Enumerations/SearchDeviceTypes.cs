namespace Lantedor.Platform.Windows.Controls.Search.Enumerations
{
    /// <summary>
    /// The kinds of device the search's 'Device type' filter offers.
    /// </summary>
    public enum SearchDeviceTypes
    {
        Input,
        Output,
        Reader
    }
}
