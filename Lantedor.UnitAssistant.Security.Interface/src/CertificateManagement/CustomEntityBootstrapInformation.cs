/*
 * Fixed name and type GUID of the custom entity that stores bootstrap information;
 * BootstrapInformationProvider queries and filters by CustomEntityType.
 */
using System;
namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    public static class CustomEntityBootstrapInformation
    {
        public static string CustomEntityName { get; } = "CertificateAuthorityBootstrapInformation";
        public static Guid CustomEntityType { get; } = Guid.Parse("D27337CB-DB4A-49E0-BEBF-E9C07174EC39");
    }
}
