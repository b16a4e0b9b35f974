// Stand-in for the host platform's view of a notification shown in a map bubble (Lantedor.Synergis.Common.Interfaces.Maps.IMapNotificationView).
using System;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Synergis.Common.Interfaces.Maps
{
    public interface IMapNotificationView
    {
        /// <summary>Whether the bubble hides itself after a while.</summary>
        bool AutoHide { get; }

        void Initialize(Lantedor.Workspace.IWorkspace workspace, IMapObjectView view, IMapHost mapHost);

        /// <summary>Shows the event with those fields.</summary>
        void Update(FieldsCollection fields, IMapObjectView view);

        /// <summary>Shows the notification of that entity.</summary>
        void Update(Guid id);

        /// <summary>Releases what the view holds.</summary>
        void Cleanup();

        /// <summary>Whether the notification shows an alarm.</summary>
        bool IsAlarmNotification { get; }
    }
}
