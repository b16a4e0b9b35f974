// Stand-in for the host media stack's report of a renderer change (Lantedor.Media.Events.RendererChangeEventArgs).
using System;

namespace Lantedor.Media.Events
{
    public class RendererChangeEventArgs : EventArgs
    {
        public RendererChangeEventArgs(string renderer)
        {
            Renderer = renderer;
        }

        public string Renderer { get; }
    }
}
