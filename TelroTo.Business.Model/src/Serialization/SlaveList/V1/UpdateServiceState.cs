/*
 * Service states zero to five; zero is Unknown, the default value.
 */
namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    public enum UpdateServiceState
    {
        Unknown,
        Idle,
        Installing,
        Downloading,
        Processing,
        Locked
    }
}
