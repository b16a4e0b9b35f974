// Stand-in for the host platform's page query of the cardholders and cardholder groups at the root of one partition.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class CardholderRootEntitiesPageQuery : RootEntitiesPageQuery
    {
        /// <summary>Only cardholder groups are asked for.</summary>
        public bool ReturnOnlyGroups { get; set; }

        /// <summary>Only cardholders that can (true) or cannot (false) escort; any when null.</summary>
        public bool? CanEscort { get; set; }
    }
}
