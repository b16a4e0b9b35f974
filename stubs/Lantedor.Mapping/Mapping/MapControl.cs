// Stand-in for Lantedor.Mapping.MapControl (host platform's map control, the base of 034's map control, assembly Lantedor.Mapping):
// the hooks a derived map control overrides. No map engine is hosted here, so none of them is raised.
using System;
using System.ComponentModel;

namespace Lantedor.Mapping
{
    public class MapControl : System.Windows.Controls.UserControl, IDisposable
    {
        protected virtual void OnMapEngineChanged()
        {
        }

        protected virtual void OnMapEngineMapLoaded()
        {
        }

        protected virtual void OnMapEngineEndZoom(object sender, EventArgs e)
        {
        }

        protected virtual void OnMapEngineViewChanged(object sender, EventArgs e)
        {
        }

        protected virtual void OnMapEngineMouseDown(object sender, HandledEventArgs e)
        {
        }

        protected virtual void OnMapStartEditing(Guid toolID)
        {
        }

        protected virtual void OnMapEndEditing()
        {
        }

        protected virtual void FocusKeyBoardIfNecessary()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
