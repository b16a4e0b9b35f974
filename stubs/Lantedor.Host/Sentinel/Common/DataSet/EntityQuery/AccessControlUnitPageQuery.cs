// Stand-in for the host platform's page query of the access control units (optionally of one extension type).
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class AccessControlUnitPageQuery : EntityPageQuery
    {
        /// <summary>The units' extension type (an AccessControlUnitExtensionType value).</summary>
        public int ExtensionType { get; set; }
    }
}
