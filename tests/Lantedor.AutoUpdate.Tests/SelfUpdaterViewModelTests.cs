/*
 * Checks that SelfUpdaterViewModel raises ApplicationReadyToClose once a self-update run through
 * the rig ends, whether it ends successfully, in error or by exception. It also checks that an end
 * status raised by a business with no self-update command behind it leaves the application open.
 */
using System;
using Lantedor.AutoUpdate.Business;
using Lantedor.AutoUpdate.Business.Tests;
using Lantedor.AutoUpdate.ViewModel;
using TelroTo.Common;
using TelroTo.Common.Events;
using Xunit;

namespace Lantedor.AutoUpdate.Tests
{
    public class SelfUpdaterViewModelTests : IDisposable
    {
        private readonly SelfUpdateRig m_rig = new SelfUpdateRig();
        /// <summary>
        /// Counts ApplicationReadyToClose raisings across every view model a test builds.
        /// </summary>
        private int m_closeRequests;

        public void Dispose() => m_rig.Dispose();

        /// <summary>Joins the view model to the business as App.OnStartup does and starts the update.</summary>
        private void BeginSelfUpdate(string[] arguments)
        {
            // The view model is wired to a real SelfUpdaterBusiness that uses the rig's recorders.
            var viewModel = new SelfUpdaterViewModel(new SelfUpdaterBusiness(m_rig));
            viewModel.ApplicationReadyToClose += (sender, e) => m_closeRequests++;
            viewModel.BeginSelfUpdate(arguments);
        }

        [Fact]
        public void A_finished_self_update_closes_the_application()
        {
            BeginSelfUpdate(SelfUpdateRig.Arguments(m_rig.Installer(0)));

            // The same steps as a successful run in the business tests, confirming the view model
            // drives the full command.
            Assert.Equal(new[] { "stop LorleTro", "wait for installer 00:05:00", "install LorleTroSetup.sh shell 1200000", "start LorleTro" }, m_rig.Steps);
            Assert.Equal(1, m_closeRequests);
        }

        [Fact]
        public void A_self_update_ending_in_error_or_exception_closes_the_application()
        {
            // The first run ends in error because the stop returns false.
            m_rig.Services.Stops = false;
            BeginSelfUpdate(SelfUpdateRig.Arguments(m_rig.Installer(0)));

            // The second run reuses the same rig. StopThrows is checked before Stops, so this run
            // ends by exception; each of the two runs adds one close request.
            m_rig.Services.StopThrows = new NotImplementedException();
            BeginSelfUpdate(SelfUpdateRig.Arguments(m_rig.Installer(0)));

            Assert.Equal(2, m_closeRequests);
        }

        [Fact]
        public void Status_changes_of_other_commands_leave_the_application_open()
        {
            var business = new OtherCommandBusiness();
            var viewModel = new SelfUpdaterViewModel(business);
            viewModel.ApplicationReadyToClose += (sender, e) => m_closeRequests++;

            // The fake business ignores the empty argument array.
            viewModel.BeginSelfUpdate(new string[0]);

            Assert.Equal(0, m_closeRequests);
        }

        /// <summary>
        /// Raises an EndSuccessful status synchronously from SelfUpdate, built from the state alone
        /// rather than from a self-update command run.
        /// </summary>
        private sealed class OtherCommandBusiness : ISelfUpdaterBusiness
        {
            public event EventHandler<CommandStatusChangedArgs> CommandStatusChanged;

            public void SelfUpdate(object parameters)
            {
                CommandStatusChanged?.Invoke(this, new CommandStatusChangedArgs(CommandState.EndSuccessful));
            }
        }
    }
}
