namespace Lantedor.UnitAssistant.Enrollment.Interface.Products
{
    /// <summary>
    /// These are inner elements that are used in product types
    /// </summary>
    public static class SpecialFeature
    {
        /// <summary>
        /// These strings are wire keys in the SpecialFeatures dictionary and in
        /// ProductCapabilities.SpecialFeatures, so changing one breaks matching with existing data.
        /// </summary>
        public const string LicenseNumber = "LicenseNumber";
        public const string Path = "Path";
        public const string StreamUri = "StreamUri";
        public const string UnitName = "UnitName";
        public const string Codec = "Codec";
    }
}
