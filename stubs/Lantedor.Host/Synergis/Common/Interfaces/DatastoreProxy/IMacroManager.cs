// Stand-in for the host platform's macro runner (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IMacroManager).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IMacroManager
    {
        /// <summary>Starts the macro.</summary>
        void BeginExecuteMacro(Guid macro);

        /// <summary>Starts the macro with that execution context.</summary>
        void BeginExecuteMacro(Guid macro, Lantedor.Sentinel.Common.XmlBusinessObjects.Macro.MacroExecutionContextXml context);
    }
}
