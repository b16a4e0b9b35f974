/*
 * Holds a certificate's display name and its thumbprint string.
 */
namespace TelroTo.Business.Model.Certificates
{
    public class Certificate
    {
        public string Name { get; set; }

        public string Thumbprint { get; set; }
    }
}
