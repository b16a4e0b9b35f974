// Stand-in for a fault detail of the maker's licence web service (the generated service reference): an argument of the request is not valid.
using System.Runtime.Serialization;

namespace Lantedor.Synergis.Windows.Controls.LantedorLicense
{
    [DataContract]
    public class InvalidArgumentException
    {
    }
}
