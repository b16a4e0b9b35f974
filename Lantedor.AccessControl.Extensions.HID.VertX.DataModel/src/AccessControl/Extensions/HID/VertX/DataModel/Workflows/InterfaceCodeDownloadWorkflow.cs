using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.Sentinel.Resources;
using System.Threading;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows
{
    /// <summary>
    /// A Workflow to download interface code of an interface to a Vertx controller board.
    /// </summary>
    public sealed class InterfaceCodeDownloadWorkflow
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceCodeDownloadWorkflow"/> class.
        /// </summary>
        /// <param name="sInterfaceId">interface ID. Not validated, just filtered (removed null and engty values).</param>
        /// <param name="oExtension">The extension.</param>

        public InterfaceCodeDownloadWorkflow(string sInterfaceId, ExtensionBase oExtension)
        {
            // A null, empty or non-numeric id keeps -1.
            if (sInterfaceId != null)
            {
                if (!int.TryParse(sInterfaceId, out m_nInterfaceId))
                    m_nInterfaceId = -1;
            }
            m_oExtension = oExtension;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts this instance.
        /// </summary>
        /// <param name="oLock">The object Lock.</param>

        public void Start(object oLock)
        {
            // The download runs on a new thread, so Start returns at once and both events are
            // raised on that worker thread.
            Thread oWorkflowThread = new Thread(InternalStart);
            oWorkflowThread.Start(oLock);
        } 
        #endregion

        #region Event

        /// <summary>
        /// Occurs when this Workflow has started.
        /// </summary>

        public event Lantedor.VoidDelegate<InterfaceCodeDownloadWorkflow> Started;

        /// <summary>
        /// Occurs when this Workflow has completed.
        /// </summary>

        public event Lantedor.VoidDelegate<InterfaceCodeDownloadWorkflow> Completed;

        #endregion

        #region Properties
        private ExtensionBase m_oExtension;
        /// <summary>
        /// Gets a value indicating whether the workflow succeed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if success; otherwise, <c>false</c>.
        /// </value>

        public bool Success
        {
            get
            {
                // Reads true before the run finishes, because the error starts empty. Success is
                // meaningful only after Completed fires, when a null error also counts as success.
                return string.IsNullOrEmpty(Error);
            }
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>

        public string Error
        {
            get
            {
                return m_sError;
            }
        }

        /// <summary>
        /// Gets the interface ID of the download operation.
        /// </summary>

        public int InterfaceId
        {
            get
            {
                return m_nInterfaceId;
            }
        }
        #endregion

        #region Member variables

        // Backing field of Error property.

        private string m_sError = string.Empty;

        // Backing field of InterfaceId property.

        private int m_nInterfaceId = -1;

        #endregion

        #region Private Methods

        /// <summary>
        /// Performs the code download.
        /// </summary>
        /// <param name="oLock">The object lock.</param>

        private void InternalStart(object oLock)
        {
            // The caller's lock serialises downloads that share it. Started and Completed handlers
            // run while the lock is held, so they must not wait on another thread that needs it.
            lock (oLock)
            {
                OnStarted();
                string sError = null;
                try
                {
                    // -1 means no id was supplied. The early return still reaches the finally
                    // block, so Completed always fires.
                    if (m_nInterfaceId == -1)
                    {
                        sError = TLanguage.GetString(2224);
                        return;
                    }
                    BoardType eBoardType = (m_oExtension.DeviceExtensionDescriptor as Descriptor).BoardType;
                    switch (eBoardType)
                    {
                        // Any Edge or Edge EVO
                        case BoardType.ETHER_X:
                        case BoardType.ETHER_XR:
                        case BoardType.MOD_ETHER_XR:
                            // For these board types any supplied id is replaced with interface 0.
                            m_nInterfaceId = 0;
                            break;
                        case BoardType.MODEM_X:
                        case BoardType.ONBOARD_X:
                        case BoardType.VERTX_V100:
                        case BoardType.VERTX_V200:
                            // Check whether Interface ID is a valid interface.
                            if (m_nInterfaceId < 0 || m_nInterfaceId > 31)
                            {
                                sError = TLanguage.GetString(2224);
                                m_nInterfaceId = -1;
                                return;
                            }
                            break;
                        // All the other boards are not supporting this workflow command.
                        default:
                            sError = TLanguage.GetString(2224);
                            return;
                    }
                    // The call with true prepares the download, and only a result of 0 allows the
                    // second call that transfers the code.
                    int nQueryResult = m_oExtension.VertXWrapper.DownloadInterfaceCode(m_nInterfaceId, true);
                    if (nQueryResult == 0)
                    {
                        //second operation does the work, first one only preparing the download
                        nQueryResult = m_oExtension.VertXWrapper.DownloadInterfaceCode(m_nInterfaceId, false);
                        if (nQueryResult != 0)
                        {
                            // Error texts include the numeric result code of the failing step.
                            sError = string.Format(TLanguage.GetString(2228), nQueryResult);
                        }
                    }
                    else
                    {
                        sError = string.Format(TLanguage.GetString(2229), nQueryResult);
                    }
                }
                catch (System.Exception ex)
                {
                    sError = string.IsNullOrEmpty(ex.Message) ? ex.GetType().FullName : ex.Message;
                }
                finally
                {
                    // Runs on every path, including exceptions, so listeners are always told the
                    // run ended. An exception is reported through the error.
                    OnCompleted(sError);
                }
            }
        }

        private void OnStarted()
        {
            if (Started != null)
                Started.Invoke(this);
        }
        private void OnCompleted(string sError)
        {
            // The error is stored before handlers run, so Completed listeners can read Success and
            // Error.
            m_sError = sError;
            if (Completed != null)
                Completed(this);
        }
        #endregion
    }
}
