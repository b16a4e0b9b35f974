/*
 * Wraps an export extension so the media layer can drive it and follow its progress. The
 * constructor asks the extension once for its SDK-format export rules, turning them into an
 * ExportRule and a capability flag set stored per format. ExportAsync stores the configuration,
 * builds a fresh SDK Engine on the configuration's proxy, initializes the extension and starts an
 * asynchronous export. OnExportCompleted later turns the extension's outcome into ExportEnded.
 * Paths announced through ExportStarted, either by the extension's ExportingNewFile event or once
 * up front, are gathered in a pending list and moved into ExportFileList when the export ends.
 * AttachExtension, called by InitializeEngine, must run before exporting or file and statistics
 * events are not forwarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Media.Export;
using Lantedor.Media.MediaExtensions;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    class ExtensionExporterEngine : ExtensionEngineBase<Export.IExportExtension>, IExporterEngine
    {
        #region Fields

        /// <summary>
        /// Paths announced during the current export. It is cleared when ExportAsync starts, and
        /// its contents move into ExportFileList when the export completes.
        /// </summary>
        readonly List<string> m_currentlyExportingList;
        /// <summary>
        /// The constructor only adds the SDK entry, so Can returns false for any other format.
        /// </summary>
        readonly Dictionary<ExportFormat, ExportExtensionCapabilities> m_extensionCapabilies;
        /// <summary>
        /// Built anew by each ExportAsync from the configuration's proxy, and disposed when it is
        /// replaced or in OnDispose.
        /// </summary>
        Engine m_sdkEngine;
        /// <summary>
        /// The configuration of the latest ExportAsync call, copied onto the ExportEndedEventArgs.
        /// </summary>
        IExportConfiguration m_configuration;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the list of exported file paths.
        /// </summary>
        public List<ExportFileInfo> ExportFileList { get; private set; }

        /// <summary>
        /// Gets the export rule of the extension.
        /// </summary>
        public ExportRule ExportRule { get; private set; }

        #endregion
        #region Events

        /// <summary>
        /// Raised once the export is done.
        /// </summary>
        public event EventHandler<ExportEndedEventArgs> ExportEnded;

        /// <summary>
        /// Raised once the export is exporting a new file.
        /// </summary>
        public event EventHandler<ExportStartedEventArgs> ExportStarted;

        /// <summary>
        /// Raised once the statistics are received.
        /// </summary>
        public event EventHandler<ExportStatisticsEventArgs> StatisticsReceived;

        #endregion

        public ExtensionExporterEngine(Export.IExportExtension extension, ExtensionSession session)
            : base(extension, session)
        {
            m_currentlyExportingList = new List<string>();
            m_extensionCapabilies = new Dictionary<ExportFormat, ExportExtensionCapabilities>();
            ExportFileList = new List<ExportFileInfo>();

            // Rules are requested for the SDK format only. A null result leaves a default
            // ExportRule and a capability set of None.
            var extensionRule = Extension.GetExportRules(Sdk.Media.Export.ExportFormat.SDK);

            ExportRule rule = new ExportRule();
            ExportExtensionCapabilities extensionCapability = ExportExtensionCapabilities.None;
            if (extensionRule != null)
            {
                rule.EarliestExportDate = extensionRule.EarliestExportDate;
                rule.LatestExportDate = extensionRule.LatestExportDate;
                rule.MaximumExportTime = extensionRule.MaximumExportTime;
                rule.MinimumExportTime = extensionRule.MinimumExportTime;
                // The SDK capability flags become the internal ExportExtensionCapabilities used by
                // Can, and are then converted again into the event capability type that ExportRule
                // exposes.
                extensionCapability = EnumerationConverter<ExportExtensionCapabilities>.ConvertToInternal(extensionRule.Capabilities);
                rule.Capabilities = ExtensionCapabilityConverter.Convert<Lantedor.Media.Events.ExporterCapabilities>(extensionCapability);
            }
            ExportRule = rule;
            // The entry is stored even when it is None, so Can always finds an SDK key. With None,
            // Can reports no RaiseStartFileExportingEvent, and ExportAsync then announces the
            // output path itself.
            m_extensionCapabilies.Add(ExportFormat.SDK, extensionCapability);
        }

        /// <summary>
        /// Method called by the dispose to actually do the dispose.
        /// </summary>
        protected override void OnDispose()
        {
            // Setting the field to null means a second OnDispose call finds nothing to dispose.
            if (m_sdkEngine != null)
            {
                m_sdkEngine.Dispose();
                m_sdkEngine = null;
            }
        }

        /// <summary>
        /// Completion callback given to BeginExport. EndExport returning true maps to Success and
        /// false to Failure. An ExportException keeps its own Result, carrying the inner exception
        /// if there is one and otherwise its message. Any other exception maps to
        /// ExportResult.Exception.
        /// </summary>
        private void OnExportCompleted(IAsyncResult ar)
        {
            // Without an extension, the method returns without raising ExportEnded and leaves the
            // pending paths where they are.
            if (Extension == null)
            {
                return;
            }

            ExportEndedEventArgs args;
            try
            {
                args = new ExportEndedEventArgs(Extension.EndExport(ar) ? ExportResult.Success : ExportResult.Failure);
            }
            catch (ExportException exportException)
            {
                args = exportException.InnerException != null ?
                    new ExportEndedEventArgs(exportException.Result, exportException.InnerException) :
                    new ExportEndedEventArgs(exportException.Result, exportException.Message);
            }
            catch (Exception exception)
            {
                args = new ExportEndedEventArgs(ExportResult.Exception, exception);
            }
            args.Configuration = m_configuration;
            // Pending paths are moved before the event is raised, so handlers already see the
            // complete ExportFileList.
            ExportFileList.AddRange(m_currentlyExportingList.Select(x => new ExportFileInfo(x)));
            m_currentlyExportingList.Clear();

            // The handler is copied to a local so that an unsubscription between the null check
            // and the call cannot leave a null to invoke.
            var exportEnded = ExportEnded;
            if (exportEnded != null)
            {
                exportEnded(this, args);
            }
        }

        /// <summary>
        /// Handler for the extension's ExportingNewFile. The full path is recorded in the pending
        /// list and re-raised as ExportStarted.
        /// </summary>
        void OnExportingNewFile(object sender, Sdk.Media.Export.ExportStartedEventArgs exportStartedEventArgs)
        {
            InvokeExportStarted(exportStartedEventArgs.CompleteExportFilePath);
        }

        /// <summary>
        /// Called when statistics are received.
        /// </summary>
        private void OnStatisticsReceived(object sender, Sdk.Media.Export.ExportStatisticsEventArgs exportStatisticsEventArgs)
        {
            // The SDK statistics args are converted with ToInternal before being re-raised.
            var args = this.StatisticsReceived;
            if (args != null)
            {
                args(this, exportStatisticsEventArgs.ToInternal());
            }
        }

        /// <summary>
        /// Called once the engine is started, and asked to attach to a given extension
        /// </summary>
        public override void AttachExtension()
        {
            Extension.ExportingNewFile += OnExportingNewFile;
            Extension.StatisticsReceived += OnStatisticsReceived;
        }

        /// <summary>
        /// Cancels all the exports
        /// </summary>
        /// <param name="deleteExportedFiles"></param>
        public void CancelExport(bool deleteExportedFiles)
        {
            // With no extension, cancelling does nothing.
            if (this.Extension != null)
            {
                try
                {
                    this.Extension.CancelExport(deleteExportedFiles);
                }
                catch (Lantedor.ServiceModel.ServiceNotFoundException)
                {
                    // This can happen if the extension is shutting down by itself
                    // e.g. after detecting that the video file went missing
                }
                catch (ExportException exception)
                {
                    // An ExportException is logged at information level and swallowed, and
                    // ServiceNotFoundException is swallowed silently. Any other exception
                    // propagates to the caller.
                    this.Logger.TraceInformation(exception, "Cancellation of the export resulted in an error.");
                }
            }
        }

        /// <summary>
        /// Detaches the extension from the engine.
        /// </summary>
        public override void DetachExtension()
        {
            Extension.ExportingNewFile -= OnExportingNewFile;
            Extension.StatisticsReceived -= OnStatisticsReceived;
        }

        /// <summary>
        /// Exports the content asynchronously
        /// </summary>
        public Task ExportAsync(IExportConfiguration configuration)
        {
            // The configuration is stored before the proxy check, so a configuration rejected for
            // a null proxy still replaces the previous one.
            m_configuration = configuration;
            var proxy = configuration.Proxy;

            if (proxy == null)
            {
                throw new ArgumentException("configuration must hold a reference to the proxy.");
            }

            // The previous engine is disposed before the new one is built, so each export runs on
            // a fresh engine.
            if (m_sdkEngine != null)
            {
                m_sdkEngine.Dispose();
            }

            m_sdkEngine = new Engine(proxy, true);

            Extension.Initialize(configuration.StreamId, m_sdkEngine, configuration.NetworkAdapterBinding.ToString());
            // Both lists are emptied, so after completion ExportFileList holds only the files of
            // this run.
            m_currentlyExportingList.Clear();
            ExportFileList.Clear();
            ExportParameters parameters = new ExportParameters
            {
                StartTime = configuration.TimeRange.StartTime,
                EndTime = configuration.TimeRange.EndTime,
                IncludeWatermarking = configuration.IncludeWatermarks,
                Format = ExportFormat.SDK,
                FilePath = configuration.OutputPath,
            };
            // Extensions without RaiseStartFileExportingEvent never announce files. The output
            // path is then announced once, right before the export begins, since the extension may
            // end it before BeginExport returns.
            if (!Can(ExportFormat.SDK, ExportExtensionCapabilities.RaiseStartFileExportingEvent))
            {
                InvokeExportStarted(configuration.OutputPath);
            }
            // BeginExport receives OnExportCompleted as its callback and no state. The returned
            // Task is already complete, so awaiting it does not wait for the export; completion is
            // reported only through ExportEnded.
            Extension.BeginExport(new Sdk.Media.Export.ExportParameters(parameters),
                                                        OnExportCompleted, null);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Initializes the engine.
        /// </summary>
        public override void InitializeEngine()
        {
            AttachExtension();
        }

        #region Private methods

        /// <summary>
        /// Returns true only when every bit of the requested capability is set for the format. For
        /// example, if the stored flags lack RaiseStartFileExportingEvent, the AND drops that bit,
        /// the comparison fails, and the result is false.
        /// </summary>
        bool Can(ExportFormat format, ExportExtensionCapabilities capability)
        {
            if (Extension == null)
            {
                return false;
            }

            ExportExtensionCapabilities capabilities;
            return m_extensionCapabilies.TryGetValue(format, out capabilities) && (capabilities & capability) == capability;
        }

        void InvokeExportStarted(string fileNameBeingExported)
        {
            // The path is recorded before handlers run, so it reaches ExportFileList at completion
            // whether or not anyone subscribes.
            m_currentlyExportingList.Add(fileNameBeingExported);

            var exportStarted = ExportStarted;
            if (exportStarted != null)
            {
                exportStarted(this, new ExportStartedEventArgs(fileNameBeingExported));
            }
        }

        #endregion
    }
}
