// Stand-in for the host platform's hot action of a user (an action kept with its description and XML payload).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.User
{
    public class HotAction
    {
        public ActionType ActionType { get; set; }

        public string Description { get; set; }

        /// <summary>The action's XML.</summary>
        public string Payload { get; set; }
    }
}
