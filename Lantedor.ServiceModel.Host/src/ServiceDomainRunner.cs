/*
 * Runs the service domain subprocess from start to exit. It checks the argument count, reads one
 * line of initialization data from an environment variable or from standard input, and initializes
 * the bridge through EntryPoint. It then blocks on standard input until the parent closes it. Each
 * stage maps its failure to its own ProcessExitCodes value. Run ends the process through
 * Environment.Exit in a finally block. Log writes timestamped progress to standard output, and
 * Fail writes timestamped errors to standard error.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;

using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core;
using Lantedor.Utils;

namespace Lantedor.ServiceModel.Host
{
    public class ServiceDomainRunner
    {
        /// <summary>
        /// If RunInternal throws instead of returning, processExitCode keeps its initial value, so
        /// the process exits with Unknown (-10000009).
        /// </summary>
        public static int Run(string[] args)
        {
            // The method to call for a subprocess
            ProcessExitCodes processExitCode = ProcessExitCodes.Unknown;

            try
            {
                processExitCode = RunInternal(args);
            }
            finally
            {
                // We need to exit the process with a code, the cleanest way is calling the Environment.
                // Exit method.
                Environment.Exit((int)processExitCode);
            }

            return (int)processExitCode;
        }

        private static ProcessExitCodes RunInternal(string[] args)
        {
            Log("ServiceDomainRunner::Run");
            const int expectedArgsCount = 2;
            // Exactly two arguments are required; of these, only args[0], the service domain id,
            // is read here.
            if (args.Length != expectedArgsCount)
            {
                Fail($"Invalid start parameters count: {args.Length}");

                return ProcessExitCodes.BadArguments;
            }

            // Trim the application domain name, just in case
            string serviceDomainId = args[0].Trim('"');
            // The logger name is set before any data is read, so that startup logging already
            // carries the id; for example, an argument of "\"SD1\"" becomes SD1.
            Logger.AppDomainName = serviceDomainId;

            // Deserialize data from STDIN
            ServiceDomainInitializationData dataFromParent;
            try
            {
                Log("ServiceDomainRunner::Deserialize");

                Stopwatch readTime = Stopwatch.StartNew();

                TextReader reader;
                // A non-blank environment value wins over standard input and becomes a
                // StringReader, which Deserialize reads without its 30-second timeout.
                string? envValue = Environment.GetEnvironmentVariable(EntryPoint.SubprocessStartupDataEnvKey);
                if (!string.IsNullOrWhiteSpace(envValue))
                {
                    reader = new StringReader(envValue);
                }
                else
                {
                    reader = Console.In;
                }

                // A missing line, bad base64, too few comma-separated parts, an unparsable id or
                // number, or a failed EnsureIsValid all throw here and end up as BadStartup.
                dataFromParent = ServiceDomainInitializationData.Deserialize(reader);

                Log($"Obtained startup data from parent in {readTime.Elapsed.ToLogSpan()}");
            }
            catch (Exception e)
            {
                Log("The process failed to start: " + e.Message);

                Fail($"Invalid start parameters: {e}");
                return ProcessExitCodes.BadStartup;
            }

            // This call sits after deserialization because it needs the parent process id and the
            // domain id from the parent's data.
            ProcessHelper.EarlyInitializeProcessInfo(dataFromParent.ParentProcessId, dataFromParent.ServiceDomainId);

            Log("ServiceDomainRunner::Starting");

            try
            {
                StartupDiagnostics.ReportStep(StartupDiagnostics.ProcStart);

                try
                {
                    // Initialize AppDomain ... as decoded from inter-process data provided by master
                    EntryPoint.InitializeBridge(dataFromParent);
                }
                catch (Exception ex)
                {
                    EntryPoint.TraceFatalException(ex);
                    // A failed bridge load stops startup before telemetry is created.
                    return ProcessExitCodes.BadInitialize;
                }

                // Anything thrown while telemetry is set up, while waiting, or while the domain is
                // being disposed is swallowed, so this path still reports the parent exit.
                try
                {
                    Dictionary<string, object> attributes = new()
                    {
                        ["sc.server.id"] = dataFromParent.ServerId.ToString(),
                        ["sc.service.domain"] = dataFromParent.ServiceDomainId!,
                    };
                    using var telemetry = Telemetry.Initialize(serviceDomainId, attributes);

                    Log("Now running");
                    // Console.In.Read then blocks until a character or end of stream arrives, and
                    // the disposal wait returns when the task completes or after 10000 ms.
                    StartupDiagnostics.ReportStep($"ServiceDomainRunner: idle [{serviceDomainId}]");

                    // Pause here until we get signals from the outside (the pipe connection with the master closed).
                    Console.In.Read();

                    // Give a little time for the AppDomain to unload pending native resources.
                    EntryPoint.WaitForServiceDomainDisposal(10000);
                }
                catch
                {
                    // Ignore.
                }

                StartupDiagnostics.ReportStep($"ServiceDomainRunner: parent exit [{serviceDomainId}]");

                // Even a normal shutdown reports ParentProcessExit, not Success.
                return ProcessExitCodes.ParentProcessExit;
            }
            catch (Exception ex)
            {
                EntryPoint.TraceFatalException(ex);
                return ProcessExitCodes.FatalException;
            }
        }

        internal static void Log(string msg)
        {
            Console.WriteLine($"{DateTime.Now} {msg}");
        }
        /// <summary>
        /// Fail is also called by the 30-second input-read timeout handler in
        /// ServiceDomainInitializationData.
        /// </summary>
        internal static void Fail(string msg)
        {
            msg = $"{DateTime.Now} {msg}";

            Console.Error.WriteLine(msg);
        }
    }
}
