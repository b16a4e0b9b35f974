// Stand-in for the host media stack's source of the engine factories per URI scheme (Lantedor.Media.Core.IMediaEngineFactoryManager).
using System;
using System.Collections.Generic;

namespace Lantedor.Media.Core
{
    public interface IMediaEngineFactoryManager : IDisposable
    {
        Dictionary<string, IMediaEngineFactory> GetMediaFactories();
    }
}
