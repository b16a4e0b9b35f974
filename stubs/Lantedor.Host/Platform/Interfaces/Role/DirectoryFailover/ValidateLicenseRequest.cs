// Stand-in for the host platform's request that the Directory validate a licence before it is applied.
namespace Lantedor.Platform.Interfaces.Role.DirectoryFailover
{
    public class ValidateLicenseRequest
    {
        public string License { get; set; }
    }
}
