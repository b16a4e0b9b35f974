namespace TelroTo.Business.Model.Products
{
    /// <summary>
    /// A product identified by its Id, whose default name comes from ProductNameHelper.
    /// </summary>
    public class LantedorProduct : Product, IInstallableProduct
    {
        protected string _name;

        public override string Name
        {
            // An explicitly set name wins; only a null name falls back to the id lookup.
            get => _name ?? ProductNameHelper.GetName(Id);
            // Setting null restores the lookup-based name.
            set => _name = value;
        }

        /// <summary>
        /// InstallLocation is the path* to the directory where the product is installed.
        ///  - For MSI products, this path stops at "[Program Files]" and has no trailing slash.
        ///  - For EXE products, it can be anything. e.g. Talrorix32Service EXE is installed in "[Program Files]\Lantedor", LantedorCoreFramework is in "[Program Files]", AdobeReader in "[Program Files]\Adobe\Reader xx.0"...
        ///  - For SecurityCenter, it stops at "Security Center" and has no trailing slash.
        /// </summary>
        public string InstallLocation { get; set; }
    }
}
