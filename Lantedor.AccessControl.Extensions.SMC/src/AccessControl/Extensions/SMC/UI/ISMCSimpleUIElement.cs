namespace Lantedor.AccessControl.Extensions.SMC.UI
{
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

    /// <summary>
    /// Base interface for any UI Element, part in the SMC IUnitConfigurationUI
    /// </summary>
    public interface ISMCSimpleUIElement
    {
        /// <summary>
        /// Designated container which contains this UI Element
        /// </summary>
        ISMCUiContainer IsmcUiContainer { set; }

        /// <summary>
        /// Reference to the proxy to be used
        /// </summary>
        IDatastoreProxy Proxy { set; }

        /// <summary>
        /// Specifies if the element is ready to be populated.
        /// Most of the time in designer or if Descriptor.NeedsHwModel is false, will just work
        /// If Descriptor.NeedsHwModel is true, will not be fully ready until a call to ReloadHardwareModel has taken place
        /// </summary>
        bool Ready { set; }

        /// <summary>
        /// Called when the control needs to (re)populate its UI Elements. 
        /// This can be called multiple times.
        /// If Descriptor.NeedsHwModel is true, it is guaranteed to be called atleast once after ReloadHardwareModel
        /// </summary>
        void PopulateUi();
    }
}
