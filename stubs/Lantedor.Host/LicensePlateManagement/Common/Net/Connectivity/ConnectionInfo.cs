// Stand-in for the host platform's connection settings of a licence plate reader unit (Lantedor.LicensePlateManagement.Common.Net.Connectivity.ConnectionInfo).
namespace Lantedor.LicensePlateManagement.Common.Net.Connectivity
{
    public class ConnectionInfo
    {
        public ConnectionInfo(ConnectionScheme connectionScheme)
        {
            ConnectionScheme = connectionScheme;
        }

        /// <summary>How the unit is reached.</summary>
        public ConnectionScheme ConnectionScheme { get; }
    }
}
