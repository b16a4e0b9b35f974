/*
 * Result codes for saving a service user: None, which is zero, or InvalidServiceUser.
 */
namespace TelroTo.Business.Model
{
    public enum SaveServiceUserErrorCodes
    {
        None,
        InvalidServiceUser
    }
}
