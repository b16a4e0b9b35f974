// Stand-in for the host platform's identification of one party in an access request.
using System;

namespace Lantedor.AccessControl.Interfaces.AccessResponses
{
    public class AccessIdentificationInfo
    {
        public Guid Cardholder { get; set; }
    }
}
