namespace Lantedor.AccessControl.MobileCredential.Common.Interfaces
{
    /// <summary>
    /// A part number (SKU) of mobile credentials, as the HID service describes it: the credentials it can still
    /// issue and the programming data (facility code, format) they are encoded with.
    /// </summary>
    public class PartNumber
    {
        /// <summary>
        /// Same as Hid Id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The part number itself, e.g. the SKU.
        /// </summary>
        public string Name { get; set; }

        public string FriendlyName { get; set; }

        /// <summary>
        /// Facility code, else company id, else company id code; "0" when none is set.
        /// </summary>
        public string FacilityCode { get; set; }

        public string FormatNumber { get; set; }

        public int AvailableQuantity { get; set; }
    }
}
