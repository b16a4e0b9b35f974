/*
 * Declares no members of its own beyond the inherited ServiceOptions settings.
 */
namespace TelroTo.Business.Model.ServiceOptions
{
    public class BlobServiceOptions : ServiceOptions
    {
    }
}
