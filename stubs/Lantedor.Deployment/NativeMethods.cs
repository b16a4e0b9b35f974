// Stand-in for the host platform's installer library (Lantedor.Deployment): the msi.dll calls it rests on.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Lantedor.Deployment
{
    internal static class NativeMethods
    {
        internal const uint ERROR_SUCCESS = 0;
        internal const uint ERROR_MORE_DATA = 234;
        internal const uint ERROR_NO_MORE_ITEMS = 259;

        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiOpenDatabaseW")]
        internal static extern uint MsiOpenDatabase(string databasePath, IntPtr persist, out IntPtr database);

        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiDatabaseOpenViewW")]
        internal static extern uint MsiDatabaseOpenView(IntPtr database, string query, out IntPtr view);

        [DllImport("msi.dll")]
        internal static extern uint MsiViewExecute(IntPtr view, IntPtr record);

        [DllImport("msi.dll")]
        internal static extern uint MsiViewFetch(IntPtr view, out IntPtr record);

        [DllImport("msi.dll")]
        internal static extern bool MsiRecordIsNull(IntPtr record, uint field);

        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiRecordGetStringW")]
        internal static extern uint MsiRecordGetString(IntPtr record, uint field, StringBuilder value, ref uint length);

        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiEnumProductsW")]
        internal static extern uint MsiEnumProducts(uint index, StringBuilder productCode);

        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiGetProductInfoW")]
        internal static extern uint MsiGetProductInfo(string productCode, string property, StringBuilder value, ref uint length);

        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiEnumFeaturesW")]
        internal static extern uint MsiEnumFeatures(string productCode, uint index, StringBuilder feature, StringBuilder parent);

        [DllImport("msi.dll", CharSet = CharSet.Unicode, EntryPoint = "MsiQueryFeatureStateW")]
        internal static extern int MsiQueryFeatureState(string productCode, string feature);

        [DllImport("msi.dll")]
        internal static extern uint MsiCloseHandle(IntPtr handle);

        internal static void Check(uint result, string what)
        {
            if (result != ERROR_SUCCESS)
                throw new InvalidOperationException(what + " failed with Windows Installer error " + result + ".");
        }
    }
}
