namespace Lantedor.ServiceModel.Host
{
    /// <summary>
    /// Empty public type so builds keep a reference to this assembly.
    /// </summary>
    public class HostReference32
    {
        static public void Reference()
        {
        }
    }

#if HOST32_PROGRAM // the Program in Program.cs is the one built; this copy stays out (see README)
    class Program { 

        static void Main(string[] args) { 
            // Arguments pass through unchanged to the shared runner.
            ServiceDomainRunner.Run(args); 
        }
    }
#endif
}
