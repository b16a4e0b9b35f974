// Stand-in for the host platform's installer library (Lantedor.Deployment): one feature of an
// installed product and its current state, asked from msi.dll.
namespace Lantedor.Deployment
{
    public class FeatureInstallation
    {
        public FeatureInstallation(string featureName, string productCode)
        {
            FeatureName = featureName;
            ProductCode = productCode;
        }

        public string FeatureName { get; }

        public string ProductCode { get; }

        public InstallState State => (InstallState)NativeMethods.MsiQueryFeatureState(ProductCode, FeatureName);
    }
}
