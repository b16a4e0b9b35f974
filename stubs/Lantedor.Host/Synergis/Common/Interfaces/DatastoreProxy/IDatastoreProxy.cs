// Stand-in for the host platform's datastore proxy (the role's gateway to the directory's entities).
using System;
using Lantedor.Platform.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Platform.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Platform.Interfaces.Correlation;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IDatastoreProxy
    {
        Guid ApplicationGuid { get; }
        IEntityManager EntityManager { get; }
        /// <summary>The cache of files (pictures, sounds) the directory holds.</summary>
        IFileCacheManager FileCacheManager { get; }
        IAlarmManager AlarmManager { get; }

        /// <summary>Runs macros.</summary>
        IMacroManager MacroManager { get; }
        IRequestManager RequestManager { get; }
        IEventManager EventManager { get; }
        IAuditTrailsManager AuditTrailsManager { get; }
        IActivityTrailsManager ActivityTrailsManager { get; }
        IWFCertificate WFCertificate { get; }
        IReportManager ReportManager { get; }

        /// <summary>Raised for each routable (action, event) that reaches this proxy.</summary>
        event EventHandler<RoutableReceivedEventArgs> RoutableReceived;

        IVisitorManager VisitorManager { get; }

        /// <summary>Whether the proxy is logged on to its directory.</summary>
        bool IsLoggedOn { get; }

        event EventHandler<LoggedOnEventArgs> LoggedOn;

        event EventHandler<LoggedOffEventArgs> LoggedOff;

        /// <summary>Raised when the logon is accepted, before LoggedOn.</summary>
        event EventHandler<LoggedOnEventArgs> BeforeLoggedOn;

        ILoginManager Login { get; }

        ISecurityManager SecurityManager { get; }

        ISecurityTokenManager SecurityTokenManager { get; }

        IWFFeatureFlag FeatureFlagManager { get; }

        /// <summary>The application the proxy was created for.</summary>
        ApplicationType ApplicationType { get; }

        Guid CurrentUserGuid { get; }

        bool IsAdministrator { get; }

        /// <summary>Whether entity names are hidden from the user.</summary>
        bool ObfuscateEntityNames { get; }

        /// <summary>Whether the directory runs an older version than the client.</summary>
        /// <summary>The logon state of the proxy.</summary>

        /// <summary>The access levels of the logged-on user.</summary>

        /// <summary>The directory's feature flags.</summary>

        /// <summary>Whether the logged-on user is an administrator.</summary>

        /// <summary>Whether the directory runs an older version than this client.</summary>
        bool IsInBackwardCompatibilityMode { get; }
        ICorrelationManager CorrelationManager { get; }
        /// <summary>The logged-on user is an administrator.</summary>

        event EventHandler<LoggingOffEventArgs> LoggingOff;
        /// <summary>The custom fields of that entity type (with those of its base types when asked).</summary>
        IList<ICustomField> GetRelatedCustomFields(EntityType entityType, bool includeInherited);
        string ApplicationName { get; }

        ILicenseManager LicenseManager { get; }
        IIncidentManager IncidentManager { get; }

        IList<ICustomField> GetRelatedCustomFields(EntityTypeData entityTypeData, bool includeInherited);
    }
}
