using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.AccessControl.HID.Extensions.Vertx.DataModel.UI
{
    /// <summary>
    /// Simple UI element populated from a Vertx UI container
    /// </summary>
    public interface IVertXSimpleUIElement
    {
        /// <summary>
        ///   Gets or sets the proxy
        /// </summary>
        IDatastoreProxy Proxy { set; }

        /// <summary>
        /// Reference to the concrete Vertx Simple UI element which need to be populated
        /// </summary>
        IVertXUiContainer IvertxUiContainer { set; }


	    /// <summary>
	    ///  The dirty property flags this control has changed and need to transmit data via <see cref="IDescriptorContainer"/>
	    /// </summary>
	    bool Ready { set; }


        /// <summary>
        /// Populate the Concrete Vertx Simple control value, after checking Ready is true
        /// </summary>
        void PopulateUi();

    }
}
