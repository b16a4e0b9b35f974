using TelroTo.Common;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a GUS type manager.
    /// </summary>
    public interface IGusTypeManager
    {
        /// <summary>
        /// Gets the GusType that applies to this server.
        /// </summary>
        GusType GetGusType();
    }
}
