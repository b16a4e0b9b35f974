// Stand-in for the host platform's one diagnostic run on a server (Lantedor.Synergis.Common.Interfaces.Services).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface ILantedorServerDiagnostic
    {
        Guid Id { get; }

        bool IsActive { get; }

        /// <summary>Progress in percent, 0 to 100.</summary>
        double TotalProgress { get; }

        string ErrorMessage { get; }

        /// <summary>The text of the exception that stopped the run, or null.</summary>
        string Exception { get; }
    }
}
