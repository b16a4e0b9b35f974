// Stand-in for the host workspace's WidgetService: it keeps what the modules register.
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Services
{
    public class WidgetService : Lantedor.Platform.Interfaces.Services.IWidgetService
    {
        private readonly List<Type> m_widgets = new List<Type>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<Type> Widgets => m_widgets.AsReadOnly();

        public void RegisterWidget(Type item)
        {
            if (!m_widgets.Contains(item))
            {
                m_widgets.Add(item);
            }
        }

        public void UnregisterWidget(Type item)
        {
            m_widgets.Remove(item);
        }

        /// <summary>No module registers widget categories with this stand-in, so no category is known.</summary>
        public Lantedor.Platform.Interfaces.IWidgetCategory GetWidgetCategory(Guid categoryId)
        {
            return null;
        }
    }
}
