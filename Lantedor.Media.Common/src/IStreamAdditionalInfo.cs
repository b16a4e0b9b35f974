namespace Lantedor.Media.Common
{
    /// <summary>
    /// Interface which describe an object holding additional information about a stream.
    /// </summary>
    public interface IStreamAdditionalInfo
    {
        /// <summary>
        /// Gets the kind of this additional information.
        /// </summary>
        StreamAdditionalInfoKind Kind { get; }
    }
}
