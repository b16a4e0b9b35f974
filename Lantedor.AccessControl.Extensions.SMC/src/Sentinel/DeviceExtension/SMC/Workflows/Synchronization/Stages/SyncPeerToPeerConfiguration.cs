namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages
{
  using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
  using Lantedor.AccessControl.Extensions.Talrorix.Descriptors;
  using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
  using Lantedor.Diagnostics.Logging;
  using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
  using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
  using Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security;
  using Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security.ManagedAccounts;
  using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
  using Lantedor.Sentinel.DeviceExtension.SMC.Utils;

  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Threading;
  using System.Threading.Tasks;

  using Lantedor.Synergis.Common.Enumerations;

  /// <summary>
  /// Sends to the controller it's peer to peer settings to synchronize it
  /// </summary>
  public class SyncPeerToPeerConfiguration : IStage
  {
    /// <summary>
    /// Gets the Talrorix configuration given from the Talrorix framework.
    /// </summary>
    private TalrorixConfig TalrorixConfig { get; }

    /// <summary>
    /// Gets the logger.
    /// </summary>
    private ILogger Logger { get; }

    /// <summary>
    /// Gets the information relative to the synchronization request.
    /// </summary>
    private IOfflineSynchronizationInfo Info { get; }

    /// <summary>
    /// Gets the unit descriptor
    /// </summary>
    private SMCDescriptor UnitDescriptor { get; }

    /// <summary>
    /// Gets the peers scanner.
    /// </summary>
    private IPeersScanner PeersScanner { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SyncPeerToPeerConfiguration" /> class.
    /// </summary>
    /// <param name="descriptor">The device descriptor of the unit.</param>
    /// <param name="syncInfo">The information relative to the synchronization.</param>
    /// <param name="logger">The device logger.</param>
    /// <param name="talrorixConfig">The Talrorix configuration.</param>
    /// <param name="peersScanner">The peer scanner.</param>
    /// <param name="syncContext">The synchronization context.</param>
    public SyncPeerToPeerConfiguration(SMCDescriptor descriptor, IOfflineSynchronizationInfo syncInfo, ILogger logger, TalrorixConfig talrorixConfig, IPeersScanner peersScanner, SyncContext syncContext)
    {
      this.UnitDescriptor = descriptor;
      this.Info = syncInfo;
      this.Logger = logger;
      this.TalrorixConfig = talrorixConfig;
      this.PeersScanner = peersScanner;
    }

    /// <summary>
    /// Method used to try creating the actual stage from the given configuration
    /// </summary>
    /// <param name="unitDescriptor">The unit descriptor</param>
    /// <param name="oInfo">The synchronization information</param>
    /// <param name="logger">The device logger</param>
    /// <param name="talrorixConfig">The talrorix configuration extension</param>
    /// <param name="peersScanner">The peers scanner.</param>
    /// <param name="sync">The synchronization context</param>
    [ExcludeFromCodeCoverage]
    public static IStage TryCreate(
        SMCDescriptor unitDescriptor,
        IOfflineSynchronizationInfo oInfo,
        ILogger logger,
        TalrorixConfig talrorixConfig,
        IPeersScanner peersScanner,
        SyncContext sync)
    {
      // The stage is always created; when the sync type lacks the ConfigurePeer flag it is wrapped
      // by Skip.WrapIfNot instead of being returned as is.
      return Skip.WrapIfNot(
        oInfo.SynchronizationType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.ConfigurePeer),
        new SyncPeerToPeerConfiguration(unitDescriptor, oInfo, logger, talrorixConfig, peersScanner, sync));
    }

    /// <inheritdoc />
    public SynchronizationStage Id => SynchronizationStage.PeerToPeerConfiguration;

    /// <inheritdoc />
    public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive)
    {
      // Send global P2P config to the unit
      if (this.UnitDescriptor.IsSupported(SMCCapabilities.SupportGlobalAntipassback))
      {
        // Global anti-passback is reported as enabled only when peer to peer is also activated, so
        // turning off peer to peer sends false even if UseGlobalAntipassback is set.
        var enabled = this.TalrorixConfig.ActivatePeerToPeer && this.TalrorixConfig.UseGlobalAntipassback;

        // The boolean is interpolated with its .NET text form, so the unit receives "True" or
        // "False".
        var uri = $"/Global/P2PGlobalAntipassbackEnabled/Set?value={enabled}";

        var request = new Request(
          DateTime.UtcNow,
          Method.Patch,
          uri,
          RequestSettings.Default);

        // Awaited before the peer to peer part so the global setting is applied first; a failure
        // here ends the stage and nothing after it is sent.
        await requestSender.SendRequestAndWaitAsync(request, cancel);
        this.Logger.TraceDebug("Global Antipassback synchronization has succeeded");
      }

      // Send P2P config to the unit
      if (this.UnitDescriptor.IsSupported(SMCCapabilities.SupportDirectP2P))
      {
        // P2P is dereferenced here without a null check, while the next line guards it with the
        // null-conditional operator.
        if (this.TalrorixConfig.P2P.SyncEnabled)
        {
          // Managed accounts are sent only when a fully connected account management setting
          // exists; the unit connections below are sent in either case.
          if (this.TalrorixConfig.P2P?.AccountManagement?.FullyConnected != null)
          {
            // The account list comes from the peers scanner at run time, not from the Talrorix
            // configuration.
            var accounts = this.PeersScanner.GetAccounts();
            this.Logger.Debug?.Trace(@"About to synchronize {0} managed accounts", accounts.LoginAccounts.Length);

            await requestSender
                  .SendRequestAndWaitAsync(ConfigurePeers.CreateManagedAccounts(accounts, sync), cancel);

            this.Logger.Debug?.Trace(@"Managed accounts synchronization has succeeded");
          }
          else
          {
            this.Logger.Debug?.Trace(@"Peer to peer managed accounts not defined, skipping");
          }

          // Connections are sent after the accounts, each request awaited in turn, so a failure
          // sending accounts stops the connections from being sent.
          var unitConnections = this.PeersScanner.GetConnections();
          this.Logger.Debug?.Trace(@"About to synchronize {0} unit connections", unitConnections.Units.Length);

          await requestSender
                .SendRequestAndWaitAsync(ConfigurePeers.CreateP2PUnitConnections(unitConnections, sync), cancel);

          this.Logger.Debug?.Trace(@"Unit connections synchronization has succeeded");

          // Logged at Info only once both the accounts step, sent or skipped, and the connections
          // step have completed.
          this.Logger.Info?.Trace(@"Synchronized P2P configuration");
        }
        else
        {
          // With SupportDirectP2P but sync disabled, nothing is sent for peer to peer; the global
          // anti-passback value above may still have been sent.
          this.Logger.Debug?.Trace("Peer to peer synchronization disabled, skipping");
        }
      }
    }
  }
}
