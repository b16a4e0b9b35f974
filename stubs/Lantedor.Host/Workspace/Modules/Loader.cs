// Stand-in for the host workspace's Lantedor.Workspace.Modules.Loader: base of the loaders a module registers.
using System;
using System.Collections.Generic;
using Lantedor.Diagnostics.Logging;
using Lantedor.Workspace.Interfaces.Modules;

namespace Lantedor.Workspace.Modules
{
    public abstract class Loader : ILoader
    {
        private static readonly ILogger s_logger = GlobalLogManager.GetClassLogger(typeof(Loader));

        protected Loader(IWorkspace workspace)
        {
        }

        public abstract int Priority { get; }

        public abstract Type SupportedType { get; }

        public abstract bool Load(IList<Type> typesToLoad);

        public abstract bool Unload();

        public abstract bool Unload(IList<Type> typesToUnload);

        protected void TraceLoadingError(Type type, Exception exception)
        {
            s_logger.TraceError(exception, "{0} could not load {1}", GetType().Name, type);
        }

        protected void TraceUnloadingError(Type type, Exception exception)
        {
            s_logger.TraceError(exception, "{0} could not unload {1}", GetType().Name, type);
        }
    }
}
