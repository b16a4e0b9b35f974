using System.Xml.Serialization;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// The filter controls the filter pane built for an AutoVu report filter, found by the property they edit.
    /// </summary>
    public abstract partial class AutoVuReportFilter
    {
        private readonly System.Collections.Generic.Dictionary<System.Reflection.PropertyInfo, Lantedor.Platform.Windows.Controls.Filters.FilterBase> m_filterControls =
            new System.Collections.Generic.Dictionary<System.Reflection.PropertyInfo, Lantedor.Platform.Windows.Controls.Filters.FilterBase>();

        /// <summary>Raised, and waited for, once the filter pane has built the filter controls of this report filter.</summary>
        public event Lantedor.Platform.Windows.Controls.Endpoints.CustomEventArgs.EventHandlerTask<System.EventArgs> FiltersBuilt;

        /// <summary>The filter controls built for this report filter's properties, in the order they were built.</summary>
        [XmlIgnore]
        public System.Collections.Generic.IEnumerable<Lantedor.Platform.Windows.Controls.Filters.FilterBase> FilterControls => m_filterControls.Values;

        /// <summary>The filter control built for that property of this report filter, or null when there is none of type T.</summary>
        public T GetFilter<T>(System.Reflection.PropertyInfo property) where T : Lantedor.Platform.Windows.Controls.Filters.FilterBase
        {
            return property != null && m_filterControls.TryGetValue(property, out var control) ? control as T : null;
        }

        /// <summary>
        /// Takes the filter controls the filter pane built, by the property each one edits, then raises
        /// <see cref="FiltersBuilt"/> and waits for each handler in turn.
        /// </summary>
        public async System.Threading.Tasks.Task SetFilterControlsAsync(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<System.Reflection.PropertyInfo, Lantedor.Platform.Windows.Controls.Filters.FilterBase>> controls)
        {
            m_filterControls.Clear();
            foreach (var control in controls)
            {
                m_filterControls[control.Key] = control.Value;
            }

            var handlers = FiltersBuilt;
            if (handlers != null)
            {
                foreach (Lantedor.Platform.Windows.Controls.Endpoints.CustomEventArgs.EventHandlerTask<System.EventArgs> handler in handlers.GetInvocationList())
                {
                    await handler(this, System.EventArgs.Empty);
                }
            }
        }
    }
}
