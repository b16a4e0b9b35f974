// Stand-in for the host platform's alarm entity (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAlarm).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOAlarm : IBOEntity
    {
        string AlarmDisplayUrl { get; }

        bool AlarmDisplayUrlIsEnabled { get; }

        /// <summary>The colour the alarm is shown in.</summary>
        System.Windows.Media.Color AlarmColor { get; }

        /// <summary>The entities attached to the alarm (shown with it when it is raised).</summary>
        System.Collections.Generic.IList<System.Guid> AttachedEntities { get; }

        /// <summary>The users and groups that receive the alarm.</summary>
        System.Collections.Generic.List<AlarmRecipient> Recipients { get; }
    }
}
