/*
 * Runs SelfUpdaterBusiness end to end through the rig and checks two things for each outcome: the
 * recorded service and installer steps, and the single final status event. Each test instance gets
 * its own rig, and xUnit disposes it after the test, which deletes the temp folder. Together the
 * cases pin down the sequence: stop the service, wait for Windows Installer, run the installer
 * (retrying once without the shell), then restart the service on every path that got past the
 * stop. They also fix the end state and failure reason that each failure produces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TelroTo.Common;
using TelroTo.Common.Events;
using Xunit;

namespace Lantedor.AutoUpdate.Business.Tests
{
    public class SelfUpdateTests : IDisposable
    {
        private readonly SelfUpdateRig m_rig = new SelfUpdateRig();
        /// <summary>
        /// Collects every status event the business raises. AssertEnd expects exactly one.
        /// </summary>
        private readonly List<CommandStatusChangedArgs> m_states = new List<CommandStatusChangedArgs>();

        public void Dispose() => m_rig.Dispose();

        private void SelfUpdate(string[] arguments)
        {
            // A new business is built per call, and the handler is attached before SelfUpdate
            // runs. The assertions that follow rely on the command having ended by the time
            // SelfUpdate returns.
            var business = new SelfUpdaterBusiness(m_rig);
            business.CommandStatusChanged += (sender, e) => m_states.Add(e);
            business.SelfUpdate(arguments);
        }

        private void AssertEnd(CommandState state, string failureReason, params string[] steps)
        {
            // The steps are compared as an ordered sequence. Passing no steps asserts that nothing
            // was stopped, waited for or run.
            Assert.Equal(steps, m_rig.Steps);
            // Assert.Single fails if any intermediate status was raised, so only the end state may
            // be reported.
            var end = Assert.Single(m_states);
            Assert.Equal(state, end.State);
            Assert.Equal(failureReason, end.FailureReason);
        }

        [Fact]
        public void Self_update_stops_the_service_runs_the_installer_and_restarts_it_logging_no_password()
        {
            string installer = m_rig.Installer(0);
            var log = new StringWriter();
            TextWriter error = Console.Error;
            // Redirects Console.Error to capture the command's logging. The finally block restores
            // it, so a failing run does not leave later code writing into this StringWriter.
            Console.SetError(log);
            try
            {
                // The installer arguments carry a service user name and password after the
                // standard switches.
                SelfUpdate(SelfUpdateRig.Arguments(installer, "/s /v/qn GUS_SERVICEUSERNAME=gus GUS_SERVICEPASSWORD=s3cret"));
            }
            finally
            {
                Console.SetError(error);
            }

            AssertEnd(CommandState.EndSuccessful, null,
                "stop LorleTro", "wait for installer 00:05:00", "install LorleTroSetup.sh shell 1200000", "start LorleTro");
            // The installer receives the arguments unmasked. Trim removes the newline that echo
            // appends.
            Assert.Equal("/s /v/qn GUS_SERVICEUSERNAME=gus GUS_SERVICEPASSWORD=s3cret", File.ReadAllText(m_rig.InstallerArgumentsFile).Trim());
            // The logged copy keeps the leading switches but replaces the credential part with a
            // masked placeholder, and the password value never appears in the log.
            Assert.Contains("/s /v/qn ***** OBFUSCATED DATA *****", log.ToString());
            Assert.DoesNotContain("s3cret", log.ToString());
        }

        [Theory]
        [InlineData("-l")]
        [InlineData("-a")]
        [InlineData("-s")]
        public void A_missing_installer_location_arguments_or_service_ends_in_error_before_any_step(string option)
        {
            var arguments = new List<string>(SelfUpdateRig.Arguments(m_rig.Installer(0)));
            // Removes the option together with the value after it; for "-l" that is index 0 and
            // the installer path.
            arguments.RemoveRange(arguments.IndexOf(option), 2);

            SelfUpdate(arguments.ToArray());

            // No steps and no failure reason show that the arguments are validated before the
            // service is touched.
            AssertEnd(CommandState.EndError, null);
        }

        [Fact]
        public void A_service_that_does_not_stop_ends_in_error_with_nothing_installed()
        {
            m_rig.Services.Stops = false;

            SelfUpdate(SelfUpdateRig.Arguments(m_rig.Installer(0)));

            AssertEnd(CommandState.EndError, "Unable to stop LorleTro.", "stop LorleTro");
            // The arguments file is absent, so the installer never ran. The service is not
            // restarted because it never stopped.
            Assert.False(File.Exists(m_rig.InstallerArgumentsFile));
        }

        [Fact]
        public void A_missing_installer_ends_in_error_and_the_service_is_restarted()
        {
            // The path does not exist, so no wait or install step is recorded, yet the service is
            // still restarted and the generic installation failure reason is reported.
            SelfUpdate(SelfUpdateRig.Arguments(Path.Combine(m_rig.Folder, "absent.exe")));

            AssertEnd(CommandState.EndError, "Installation failed: An error occurred when updating Lantedor Update Service.",
                "stop LorleTro", "start LorleTro");
        }

        [Fact]
        public void A_busy_windows_installer_ends_in_error_without_running_the_installer()
        {
            m_rig.Processes.InstallerFree = false;

            SelfUpdate(SelfUpdateRig.Arguments(m_rig.Installer(0)));

            AssertEnd(CommandState.EndError, "Installation failed: An error occurred when updating Lantedor Update Service.",
                "stop LorleTro", "wait for installer 00:05:00", "start LorleTro");
            // When Windows Installer stays busy, the command skips the launch but still restarts
            // the service.
            Assert.False(File.Exists(m_rig.InstallerArgumentsFile));
        }

        [Fact]
        public void An_installer_exit_code_other_than_zero_ends_in_error_and_the_service_is_restarted()
        {
            // Any nonzero exit code from the script counts as a failed installation.
            SelfUpdate(SelfUpdateRig.Arguments(m_rig.Installer(1603)));

            AssertEnd(CommandState.EndError, "Installation failed: An error occurred when updating Lantedor Update Service.",
                "stop LorleTro", "wait for installer 00:05:00", "install LorleTroSetup.sh shell 1200000", "start LorleTro");
        }

        [Fact]
        public void A_service_that_does_not_restart_ends_in_error_even_when_the_installation_failed_too()
        {
            m_rig.Services.Starts = false;

            SelfUpdate(SelfUpdateRig.Arguments(m_rig.Installer(1)));

            // The restart failure reason replaces the installation failure reason when both fail.
            AssertEnd(CommandState.EndError, "Unable to restart the updated application",
                "stop LorleTro", "wait for installer 00:05:00", "install LorleTroSetup.sh shell 1200000", "start LorleTro");
        }

        [Fact]
        public void A_failed_shell_start_is_retried_once_without_the_shell()
        {
            m_rig.Processes.ShellExecuteFails = true;

            // The first launch throws Win32Exception; the retry without the shell runs the real
            // script and succeeds.
            SelfUpdate(SelfUpdateRig.Arguments(m_rig.Installer(0)));

            AssertEnd(CommandState.EndSuccessful, null,
                "stop LorleTro", "wait for installer 00:05:00", "install LorleTroSetup.sh shell 1200000",
                "install LorleTroSetup.sh no shell 1200000", "start LorleTro");
        }

        [Fact]
        public void An_installer_that_cannot_be_started_ends_in_an_exception_and_the_service_is_restarted()
        {
            // A plain text file written without an execute bit, so both launch attempts fail. That
            // failure ends in EndException with no failure reason, while the service is still
            // restarted.
            string notAProgram = Path.Combine(m_rig.Folder, "setup.txt");
            File.WriteAllText(notAProgram, "not a program");

            SelfUpdate(SelfUpdateRig.Arguments(notAProgram));

            AssertEnd(CommandState.EndException, null,
                "stop LorleTro", "wait for installer 00:05:00", "install setup.txt shell 1200000",
                "install setup.txt no shell 1200000", "start LorleTro");
        }

        [Fact]
        public void A_service_control_fault_ends_in_an_exception_and_the_service_is_restarted()
        {
            // The stop throws before returning, yet the steps show the command still attempts the
            // restart.
            m_rig.Services.StopThrows = new NotImplementedException();

            SelfUpdate(SelfUpdateRig.Arguments(m_rig.Installer(0)));

            AssertEnd(CommandState.EndException, null, "stop LorleTro", "start LorleTro");
        }
    }
}
