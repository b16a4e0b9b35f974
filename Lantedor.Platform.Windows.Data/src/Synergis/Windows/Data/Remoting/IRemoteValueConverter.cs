using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Windows.Data.Remoting
{
    /// <summary>
    /// Turns values into bytes and back for remote transfer; ConvertBack must read what Convert
    /// wrote.
    /// </summary>
    public interface IRemoteValueConverter
    {
        /// <summary>
        /// This converter is used client side and not needed server side.
        /// </summary>
        void Initialize(IWorkspace workspace);

        /// <summary>
        /// Returns the byte representation of the value
        /// </summary>
        /// <param name="value"> The value to convert </param>
        byte[] Convert(object value);

        /// <summary>
        /// Restores the object from its byte representation
        /// </summary>
        object ConvertBack(byte[] data);
    }
}
