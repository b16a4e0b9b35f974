/*
 * Entry point that hands the command-line arguments to ServiceDomainRunner.
 */
namespace Lantedor.ServiceModel.Host
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            ServiceDomainRunner.Run(args);
        }
    }
}
