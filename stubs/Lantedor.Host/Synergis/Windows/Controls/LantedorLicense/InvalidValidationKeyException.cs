// Stand-in for a fault detail of the maker's licence web service (the generated service reference): the activation key is not valid.
using System.Runtime.Serialization;

namespace Lantedor.Synergis.Windows.Controls.LantedorLicense
{
    [DataContract]
    public class InvalidValidationKeyException
    {
    }
}
