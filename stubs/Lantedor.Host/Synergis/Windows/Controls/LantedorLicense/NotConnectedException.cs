// Stand-in for a fault detail of the maker's licence web service (the generated service reference): the service could not reach the licence server.
using System.Runtime.Serialization;

namespace Lantedor.Synergis.Windows.Controls.LantedorLicense
{
    [DataContract]
    public class NotConnectedException
    {
    }
}
