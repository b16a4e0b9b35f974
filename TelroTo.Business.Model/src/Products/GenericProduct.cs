namespace TelroTo.Business.Model.Products
{
    /// <summary>
    /// A product known only by its descriptive data, with no fixed identity.
    /// </summary>
    public class GenericProduct : Product, IInstallableProduct
    {
        public override string Name { get; set; }

        /// <summary>
        /// When true, the product is kept out of the user interface.
        /// </summary>
        public bool HiddenFromUI { get; set; }

        /// <summary>
        /// InstallLocation is the path* to the directory where the product is installed.
        ///  - For MSI products, this path stops at "[Program Files]" and has no trailing slash.
        ///  - For EXE products, it can be anything. e.g. Talrorix32Service EXE is installed in "[Program Files]\Lantedor", LantedorCoreFramework is in "[Program Files]", AdobeReader in "[Program Files]\Adobe\Reader xx.0"...
        ///  - For SecurityCenter, it stops at "Security Center" and has no trailing slash.
        /// </summary>
        public string InstallLocation { get; set; }
    }
}
