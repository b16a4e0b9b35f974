using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.Configuration
{
    /// <summary>
    /// Gives the Talrorix settings in force and tells when they change.
    /// </summary>
    public interface ITalrorixConfigurationProvider
    {
        TalrorixConfig Current { get; }

        event EventHandler ConfigUpdated;
    }
}
