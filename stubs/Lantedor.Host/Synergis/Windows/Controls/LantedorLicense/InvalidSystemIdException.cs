// Stand-in for a fault detail of the maker's licence web service (the generated service reference): the system id is not known.
using System.Runtime.Serialization;

namespace Lantedor.Synergis.Windows.Controls.LantedorLicense
{
    [DataContract]
    public class InvalidSystemIdException
    {
    }
}
