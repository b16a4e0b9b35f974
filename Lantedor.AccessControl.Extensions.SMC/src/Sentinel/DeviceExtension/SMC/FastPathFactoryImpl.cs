/*
 * Builds ExtensionInitiatedSynchronizationCues from dependencies captured once at construction.
 * Each Create call invokes the custom-field strategy delegate again, so each cues object gets the
 * policy that the delegate returns at that moment. Each call also builds a fresh proxy-based
 * monitored-entities strategy from the unit GUID delegate and the role GUID. The constructor only
 * stores its arguments and logs, so nothing is evaluated until Create runs.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
  using System;
  using System.Threading;
  using System.Threading.Tasks;

  using Lantedor.AccessControl.Extensions.Talrorix;
  using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
  using Lantedor.AccessControl.Tools;
  using Lantedor.Diagnostics.Logging;
  using Lantedor.Synergis.Common.Enumerations;
  using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

  internal class FastPathFactoryImpl : IExtensionInitiatedSynchronizationCuesFactory
  {
    private IDatastoreProxy Proxy { get; }

    private ILogger Logger { get; }

    /// <summary>
    /// This is invoked on every Create rather than once at construction, so a provider that
    /// rebuilds its policy is consulted each time.
    /// </summary>
    private Func<ICustomFieldToSynchronizePolicy> TryGetCustomFieldtoSyncStrategy { get; }

    /// <summary>
    /// This is handed on as a delegate, not a value, so the monitored-entities strategy decides
    /// when to read the unit GUID, and that GUID may be null.
    /// </summary>
    private Func<Guid?> TryGetUnitGuid { get; }

    private Guid RoleGuid { get; }

    private CancellationToken CancellationToken { get; }

    private IThreadPool ThreadPool { get; }

    private Func<string, OfflineSynchronizationOperationType, Task> RequestOfflineSynchronizationAsync { get; }

    public ITalrorixConfigurationProvider TalrorixConfigurationProvider { get; }

    public ExtensionInitiatedSynchronizationCues Create()
    {
      // The strategy is fetched before the cues object is built, so each Create gets its own call
      // to the provider.
      var customFieldStrategy = this.TryGetCustomFieldtoSyncStrategy();

      return new ExtensionInitiatedSynchronizationCues(
        this.Logger,
        this.Proxy,
        this.RequestOfflineSynchronizationAsync,
        customFieldStrategy,
        new ExtensionInitiatedSynchronizationCues.ProxyUnitMonitoredEntitiesStrategy(this.Proxy, this.TryGetUnitGuid, this.RoleGuid),
        this.CancellationToken,
        this.ThreadPool,
        this.TalrorixConfigurationProvider);
    }

    public FastPathFactoryImpl(
      IDatastoreProxy Proxy,
      ILogger Logger,
      Func<ICustomFieldToSynchronizePolicy> TryGetCustomFieldtoSyncStrategy,
      Func<Guid?> TryGetUnitGuid,
      Guid RoleGuid,
      CancellationToken CancellationToken,
      IThreadPool ThreadPool,
      Func<string, OfflineSynchronizationOperationType, Task> RequestOfflineSynchronizationAsync,
      ITalrorixConfigurationProvider talrorixConfigurationProvider)
    {
      this.Proxy = Proxy;
      this.Logger = Logger;
      this.TryGetCustomFieldtoSyncStrategy = TryGetCustomFieldtoSyncStrategy;
      this.TryGetUnitGuid = TryGetUnitGuid;
      this.RoleGuid = RoleGuid;
      this.CancellationToken = CancellationToken;
      this.ThreadPool = ThreadPool;
      this.RequestOfflineSynchronizationAsync = RequestOfflineSynchronizationAsync;
      this.TalrorixConfigurationProvider = talrorixConfigurationProvider;
      // The null-conditional Debug means Trace runs only when the logger exposes a non-null Debug
      // writer.
      this.Logger.Debug?.Trace("Created a fast path instance");
    }
  }
}
