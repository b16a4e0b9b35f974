/*
 * Holds fault details and a message. The constructor copies the same string into both, and either
 * one can be changed later through its setter.
 */
namespace TelroTo.Common.Exceptions.Faults
{
    public class CustomFault
    {
        public string FaultDetails
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public CustomFault(string faultDetails)
        {
            FaultDetails = faultDetails;
            Message = faultDetails;
        }
    }
}
