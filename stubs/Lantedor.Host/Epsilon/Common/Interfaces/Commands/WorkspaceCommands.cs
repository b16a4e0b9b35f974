// Stand-in for the host workspace's built-in command ids. The product's ids are not in this tree: each id here is made
// from the command's name (an MD5 of "WorkspaceCommands.<name>"), distinct and stable, and matches nothing real.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Epsilon.Common.Interfaces.Commands
{
    public static class WorkspaceCommands
    {
        public static readonly Guid BrowseVault = Named("BrowseVault");

        public static readonly Guid ChangePassword = Named("ChangePassword");

        public static readonly Guid Commit = Named("Commit");

        public static readonly Guid DisplayAbout = Named("DisplayAbout");

        public static readonly Guid DisplayContent = Named("DisplayContent");

        public static readonly Guid GrantVideoPermission = Named("GrantVideoPermission");

        public static readonly Guid Help = Named("Help");

        public static readonly Guid LaunchAccessTroubleshooterTool = Named("LaunchAccessTroubleshooterTool");

        public static readonly Guid LaunchApplication = Named("LaunchApplication");

        public static readonly Guid LaunchCopyConfigTool = Named("LaunchCopyConfigTool");

        public static readonly Guid LaunchDiagnosticDataCollectionTool = Named("LaunchDiagnosticDataCollectionTool");

        public static readonly Guid LaunchExportTool = Named("LaunchExportTool");

        public static readonly Guid LaunchImportTool = Named("LaunchImportTool");

        public static readonly Guid LaunchLantedorVideoPlayer = Named("LaunchLantedorVideoPlayer");

        public static readonly Guid LaunchMoveUnitTool = Named("LaunchMoveUnitTool");

        public static readonly Guid LaunchPrivilegeTroubleshooterTool = Named("LaunchPrivilegeTroubleshooterTool");

        public static readonly Guid LaunchUnitDiscoveryTool = Named("LaunchUnitDiscoveryTool");

        public static readonly Guid LaunchUnitReplacementTool = Named("LaunchUnitReplacementTool");

        public static readonly Guid ReportIncident = Named("ReportIncident");

        public static readonly Guid Rollback = Named("Rollback");

        public static readonly Guid ShowThreats = Named("ShowThreats");

        public static readonly Guid ShowVideoPreview = Named("ShowVideoPreview");

        public static readonly Guid ViewDatabaseActionStatus = Named("ViewDatabaseActionStatus");

        public static readonly Guid ViewFirmwareUpgradeStatus = Named("ViewFirmwareUpgradeStatus");

        private static Guid Named(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("WorkspaceCommands." + name)));
            }
        }
    }
}
