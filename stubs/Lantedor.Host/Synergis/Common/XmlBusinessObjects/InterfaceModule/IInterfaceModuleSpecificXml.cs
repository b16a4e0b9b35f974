// Stand-in for the host platform's marker of an interface module's specific settings.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule
{
    public interface IInterfaceModuleSpecificXml
    {
    }
}
