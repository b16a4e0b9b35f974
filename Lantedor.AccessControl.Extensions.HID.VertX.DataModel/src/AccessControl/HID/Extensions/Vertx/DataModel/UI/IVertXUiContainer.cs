using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.HID.Extensions.Vertx.DataModel.UI
{
    /// <summary>
    /// Container holding the descriptor of a Vertx unit for the UI
    /// </summary>
    public interface IVertXUiContainer
    {
	    /// <summary>
	    /// Gets or sets the descriptor
	    /// </summary>
	    Descriptor Descriptor { get; set; }

	    /// <summary>
	    /// Gets the access control unit proxy
	    /// </summary>
	    IBOAccessControlUnit ProxyUnit { get; }

		/// <summary>
		/// Opens the firmware upgrade dialog
		/// </summary>
		void SpawnFirmwareUpgradeDialog();


        /// <summary>
        /// This Property will set the Descriptor Container dirty flag to true which will trigger a Descriptor Content validation,
        /// at payLoadContent Retrieval.
        /// </summary>
        bool Dirty { set; }

    }
}
