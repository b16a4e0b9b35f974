/*
 * Adds nothing, so the inherited ServiceOptions properties are its whole configuration.
 */
namespace TelroTo.Business.Model.ServiceOptions
{
    public class UpdateWebServiceOptions : ServiceOptions
    {
    }
}
