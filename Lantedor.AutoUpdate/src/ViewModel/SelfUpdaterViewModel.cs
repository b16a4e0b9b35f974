/*
 * Links the window to the self-updater business layer. BeginSelfUpdate passes the startup
 * arguments straight to the business object, and the view model listens to that object's
 * CommandStatusChanged event. Only status changes sent by a SelfUpdateCommand are acted on. When
 * that command ends successfully, with an error or with an exception, ApplicationReadyToClose is
 * raised so the window can shut the app down.
 */
using System;
using Lantedor.AutoUpdate.Business;
using Lantedor.AutoUpdate.Business.Commands;
using TelroTo.Common;
using TelroTo.Common.Events;
using TelroTo.Common.Resources;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.AutoUpdate.ViewModel
{
    /// <summary>
    /// Lets MainWindow depend only on starting the update and on the close signal, not on the
    /// concrete view model.
    /// </summary>
    public interface ISelfUpdaterViewModel
    {
        /// <summary>
        /// Begins the self update.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        void BeginSelfUpdate(object arguments);

        /// <summary>
        /// Occurs when [application ready to close].
        /// </summary>
        event EventHandler ApplicationReadyToClose;
    }

    public class SelfUpdaterViewModel : ISelfUpdaterViewModel
    {
        private readonly ILogger m_logger;

        private readonly ISelfUpdaterBusiness m_selfUpdaterBusiness;

        public event EventHandler ApplicationReadyToClose;

        public SelfUpdaterViewModel(ISelfUpdaterBusiness selfUpdaterBusiness)
        {
            m_logger = GlobalLogManager.CreateInstanceLogger(this, "SelfUpdaterViewModel") ?? GlobalLogManager.NullLogger;

            m_selfUpdaterBusiness = selfUpdaterBusiness;
            // Subscribed in the constructor, before any SelfUpdate call, so status changes from
            // the first run are received.
            m_selfUpdaterBusiness.CommandStatusChanged += OnCommandStatusChanged;
        }

        internal void OnCommandStatusChanged(object sender, CommandStatusChangedArgs eventArgs)
        {
            // Changes from any other sender type are dropped, and so is a null sender, since the
            // is test is false for null.
            if (sender is SelfUpdateCommand)
            {
                SelfUpdateCommandStatusChanged(eventArgs);
            }
        }

        public void BeginSelfUpdate(object arguments)
        {
            m_selfUpdaterBusiness.SelfUpdate(arguments);
        }

        private void InvokeApplicationReadyToClose()
        {
            // Raising the event with no subscriber would throw a NullReferenceException, so it is
            // skipped when nothing is attached.
            if (ApplicationReadyToClose != null)
                ApplicationReadyToClose(this, new EventArgs());
        }

        private void SelfUpdateCommandStatusChanged(CommandStatusChangedArgs eventArgs)
        {
            // Success, error and exception endings all close the app. An exception ending is logged
            // with the same failed message and FailureReason. Any other state is ignored and the app
            // keeps running.
            switch (eventArgs.State)
            {
                case CommandState.EndSuccessful:
                    InvokeApplicationReadyToClose();
                    break;

                case CommandState.EndError:
                    // FailureReason fills the placeholder of the resource string, and the failure
                    // is logged as a warning rather than an error.
                    m_logger.TraceWarning(String.Format(CommonResources.STE_LOG_SELF_UPDATER_FAILED, eventArgs.FailureReason));
                    InvokeApplicationReadyToClose();
                    break;

                case CommandState.EndException:
                    m_logger.TraceWarning(String.Format(CommonResources.STE_LOG_SELF_UPDATER_FAILED, eventArgs.FailureReason));
                    InvokeApplicationReadyToClose();
                    break;
            }
        }
    }
}
