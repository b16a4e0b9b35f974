// Stand-in for the host platform's kinds of entities a certificate management action targets.
namespace Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement
{
    public enum TargetedEntities
    {
        Units
    }
}
