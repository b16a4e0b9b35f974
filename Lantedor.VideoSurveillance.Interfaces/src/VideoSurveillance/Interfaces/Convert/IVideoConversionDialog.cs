namespace Lantedor.VideoSurveillance.Interfaces.Convert
{
    /// <summary>
    /// Exposed by the conversion dialog service only while the dialog is open, so callers can
    /// change its close behaviour without holding the concrete window type.
    /// </summary>
    public interface IVideoConversionDialog
    {
        /// <summary>
        /// Defines if the dialog can be closed while conversion are ongoing.
        /// </summary>
        bool CanCloseWhileConverting { get; set; }
    }
}
