// Stand-in for the host platform's alarm recipient (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.AlarmRecipient).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class AlarmRecipient
    {
        /// <summary>The user or user group that receives the alarm.</summary>
        public System.Guid User { get; set; }
    }
}
