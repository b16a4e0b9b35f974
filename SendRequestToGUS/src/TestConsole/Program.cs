/*
 * Parses the process arguments, passes them to a client's notification call, then disposes the
 * client.
 */
using GusCommunicator;
using SendRequestToGUS;

namespace TestConsole
{
    class Program
    {
        static void Main(string[] args)
        {
            Client gusClient = new Client();
            var parameters = ParameterHelper.GetArguments(args);
            gusClient.NotifyScInstallationCompleteWithPassword(parameters);
            gusClient.Dispose();
        }
    }
}
