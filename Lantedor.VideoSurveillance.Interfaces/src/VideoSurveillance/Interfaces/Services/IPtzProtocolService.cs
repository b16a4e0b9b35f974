/*
 * Exposes PTZ protocol builders and per-device command queries as a workspace service, plus a
 * bridge interface mirroring two of those queries.
 */
using System.Collections.Generic;
using Lantedor.Serialization;
using Lantedor.VideoSurveillance.Interfaces.Ptz;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    public interface IPtzProtocolService : IService, IWorkspaceExtension
    {
        IList<IPtzProtocolBuilder> GetBuilders();

        string GetSupportedCommandsEx(int legacyId);

        Dictionary<uint, DialogCommandArguments> GetAllDialogCommandArgs(object pPTZIOIface, int nProtocolID, uint dwBranding, List<uint> commandCodes);
    }

    [AllowSynchronousCalls]
    public interface IPtzProtocolBuilderBridge
    {
        string GetSupportedCommandsEx(int legacyId);

        /// <summary>
        /// Takes the command codes as one string and returns raw bytes, where the service uses a
        /// list and a dictionary.
        /// </summary>
        byte[] GetAllDialogCommandArgs(object pPTZIOIface, int nProtocolID, uint dwBranding, string strCommandCodes);
    }
}
