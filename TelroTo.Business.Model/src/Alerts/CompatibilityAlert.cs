/*
 * Alert subclass with no added members, told apart only by its type.
 */
namespace TelroTo.Business.Model.Alerts
{
    public class CompatibilityAlert : Alert
    {
    }
}
