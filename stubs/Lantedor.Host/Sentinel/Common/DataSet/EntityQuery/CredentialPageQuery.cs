// Stand-in for the host platform's page query of credentials.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class CredentialPageQuery : EntityPageQuery
    {
        /// <summary>Whether assigned (true) or unassigned (false) credentials are asked for; null for both.</summary>
        public bool? Assigned { get; set; }
    }
}
