/*
 * Update validation errors follow None, the zero default value.
 */
namespace TelroTo.Business.Model
{
    public enum ValidUpdatesErrorCodes
    {
        None,
        InvalidSystemId,
        SystemManagedBySupport,
        InvalidProducts,
        Forbidden
    }
}
