// Stand-in for the host platform's reasons for changing a unit's certificate.
namespace Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement
{
    public enum CertificateUpdateReason
    {
        Manual,
        Expiring
    }
}
