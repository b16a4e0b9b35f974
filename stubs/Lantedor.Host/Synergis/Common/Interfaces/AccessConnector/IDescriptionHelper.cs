// Stand-in for the host platform's localised description of an event or activity (a text id and its parameters).
namespace Lantedor.Synergis.Common.Interfaces.AccessConnector
{
    public interface IDescriptionHelper
    {
        /// <summary>The description as stored with the event.</summary>
        string Serialize();
    }
}
