// Stand-in for the host platform's installer library (Lantedor.Deployment): a product known to
// Windows Installer on this machine, with its name and features, asked from msi.dll. Where there is
// no Windows Installer (not Windows), it knows no product: AllProducts lists none.
using System;
using System.Collections.Generic;
using System.Text;

namespace Lantedor.Deployment
{
    public class ProductInstallation
    {
        // A product code is a GUID in braces: 38 characters and the terminator.
        private const int GUID_LENGTH = 39;

        public ProductInstallation(string productCode)
        {
            ProductCode = productCode;
        }

        public string ProductCode { get; }

        /// <summary>Every product that Windows Installer lists on this machine; none where it is absent.</summary>
        public static IEnumerable<ProductInstallation> AllProducts
        {
            get
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    yield break;
                for (uint index = 0; ; index++)
                {
                    var code = new StringBuilder(GUID_LENGTH);
                    var result = NativeMethods.MsiEnumProducts(index, code);
                    if (result == NativeMethods.ERROR_NO_MORE_ITEMS)
                        yield break;
                    NativeMethods.Check(result, "Listing the products");
                    yield return new ProductInstallation(code.ToString());
                }
            }
        }

        /// <summary>The product's name, or null when the installer does not know it.</summary>
        public string ProductName => GetInfo("ProductName");

        public IEnumerable<FeatureInstallation> Features
        {
            get
            {
                for (uint index = 0; ; index++)
                {
                    // MAX_FEATURE_CHARS is 38.
                    var feature = new StringBuilder(GUID_LENGTH);
                    var parent = new StringBuilder(GUID_LENGTH);
                    var result = NativeMethods.MsiEnumFeatures(ProductCode, index, feature, parent);
                    if (result == NativeMethods.ERROR_NO_MORE_ITEMS)
                        yield break;
                    NativeMethods.Check(result, "Listing the features");
                    yield return new FeatureInstallation(feature.ToString(), ProductCode);
                }
            }
        }

        private string GetInfo(string property)
        {
            uint length = 256;
            var value = new StringBuilder((int)length);
            var result = NativeMethods.MsiGetProductInfo(ProductCode, property, value, ref length);
            if (result == NativeMethods.ERROR_MORE_DATA)
            {
                length++;
                value = new StringBuilder((int)length);
                result = NativeMethods.MsiGetProductInfo(ProductCode, property, value, ref length);
            }
            return result == NativeMethods.ERROR_SUCCESS ? value.ToString() : null;
        }
    }
}
