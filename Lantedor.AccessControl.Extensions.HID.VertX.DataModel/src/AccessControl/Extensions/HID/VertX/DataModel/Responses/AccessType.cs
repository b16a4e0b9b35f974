namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// Represents the different types of access that can 
    /// occur when a credential is presented.
    /// </summary>
    public enum AccessType 
    {
        /// <summary>
        /// Card and pin.
        /// </summary>
        CardAndPin = 1,

        /// <summary>
        /// Card Or pin.
        /// </summary>
        CardOrPin = 2,
	
        /// <summary>
        /// Pin only
        /// </summary>
        PinOnly = 3,
    }
}
