// Stand-in for the host platform's plug-in part that builds the view of a notification shown in a map bubble (Lantedor.Synergis.Common.Interfaces.Maps.MapNotificationViewerBuilder).
using System;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Synergis.Common.Interfaces.Maps
{
    public abstract class MapNotificationViewerBuilder : ComponentBase
    {
        public override Guid Type => Components.Components.MapNotificationViewBuilder;

        /// <summary>The rank of the builder (the lowest supported one is used).</summary>
        public virtual int Priority => 0;

        /// <summary>Whether the bubble of the notification offers a close button.</summary>
        public virtual bool CanClose => false;

        /// <summary>Whether the builder shows an event with those fields.</summary>
        public abstract bool IsSupported(FieldsCollection fields);

        /// <summary>Whether the builder shows the notification of that entity.</summary>
        public abstract bool IsSupported(Guid id);

        public abstract IMapNotificationView CreateView(IMapObjectView view, IMapHost mapHost);
    }
}
