// Stand-in for the host platform's role entity.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBORole : IBOEntity
    {
        /// <summary>The role's own configuration, as XML text.</summary>
        string SpecificXml { get; set; }
    }
}
