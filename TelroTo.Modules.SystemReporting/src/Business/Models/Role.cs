/*
 * Base type, extended by Archiver, that holds two Guids and a RoleType.
 */
using System;

namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class Role
    {
        public Guid Id { get; set; }

        public Guid RoleTypeId { get; set; }

        public RoleType Type { get; set; }
    }
}
