// Stand-in for the host platform's context a widget builder is asked to build a widget for.
using System;

namespace Lantedor.Platform.Interfaces.Dashboard
{
    public class WidgetBuilderContext
    {
        public WidgetBuilderContext(Guid widgetType)
        {
            WidgetType = widgetType;
        }

        public Guid WidgetType { get; }
    }
}
