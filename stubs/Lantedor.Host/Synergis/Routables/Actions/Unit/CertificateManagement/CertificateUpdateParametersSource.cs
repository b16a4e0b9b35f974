// Stand-in for the host platform's origin of the parameters of a certificate update.
namespace Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement
{
    public enum CertificateUpdateParametersSource
    {
        Request,
        Settings
    }
}
