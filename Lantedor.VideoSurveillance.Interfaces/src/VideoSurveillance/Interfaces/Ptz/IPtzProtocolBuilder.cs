using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.VideoSurveillance.Interfaces.Ptz
{
    /// <summary>
    /// Supplies the protocol list, the settings dialog and the capability string for one family of
    /// PTZ protocols.
    /// </summary>
    public interface IPtzProtocolBuilder
    {
        /// <summary>
        /// Temporary method to make compatibility with the VideodeviceCtl
        /// </summary>
        /// <returns></returns>
        List<SupportedProtocol> GetSupportedPtzProtocols();

        /// <summary>
        /// Retrun a control associated with the VideoDevice used to edit the protocol specific settings
        /// Could be Null
        /// </summary>
        /// <param name="workspace">In which context is the control used Contextual or User</param>
        /// <param name="nLegacyId">The LegacyId of the UnitChild (normally a videodevice)</param>
        ///<param name="capabilityProductCode"> Product code used in cameraSpec metadata for custom dialog</param>
        /// <returns></returns>
        IPtzSpecificDialog GetSpecificDlg(IWorkspace workspace, int nLegacyId, int capabilityProductCode);

        /// <summary>
        /// Will return a string with the setting of the videodevice (based on the legacyid)
        /// </summary>
        /// <param name="nLegacyId"></param>
        /// <returns></returns>
        string GetPtzCapabilities(int nLegacyId);
    }
}
