using System.Diagnostics;

namespace Lantedor.Media.Common
{
    public class RenderingDiagnosticSource
    {
        /// <summary>
        /// Listeners subscribe to this source by the name "Lantedor.Media.Rendering" to receive
        /// rendering activities.
        /// </summary>
        public DiagnosticSource Diagnostic { get; } =
            new DiagnosticListener("Lantedor.Media.Rendering");

        public static RenderingDiagnosticSource Instance { get; } = new();
    }
}
