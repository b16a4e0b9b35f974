/*
 * Holds three identifiers as strings, each in a plain form and a paired Hash form, with nothing
 * here checking that the pairs match.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class Agent
    {
        public string IdHash { get; set; }

        public string RoleIdHash { get; set; }

        public string ServerIdHash { get; set; }

        public string Id { get; set; }

        public string RoleId { get; set; }

        public string ServerId { get; set; }
    }
}
