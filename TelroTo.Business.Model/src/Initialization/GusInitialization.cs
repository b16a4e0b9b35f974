/*
 * Pairs the main GUS address with how initialization is performed. Both values are supplied
 * together through the constructor.
 */
namespace TelroTo.Business.Model.Initialization
{
    public class GusInitialization
    {
        public string MainGusAddress { get; set; }

        public GusInitializationType GusInitializationType { get; set; }

        public GusInitialization(string mainGusAddress, GusInitializationType gusInitializationType)
        {
            MainGusAddress = mainGusAddress;
            GusInitializationType = gusInitializationType;
        }
    }
}
