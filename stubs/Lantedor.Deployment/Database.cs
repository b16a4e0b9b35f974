// Stand-in for the host platform's installer library (Lantedor.Deployment): a Windows Installer
// database opened read-only from a .msi file, queried with the installer's SQL through msi.dll.
using System;
using System.Text;

namespace Lantedor.Deployment
{
    public class Database : IDisposable
    {
        private IntPtr _handle;

        public Database(string filePath)
        {
            if (filePath == null)
                throw new ArgumentNullException(nameof(filePath));
            // Persist mode 0 is MSIDBOPEN_READONLY.
            NativeMethods.Check(NativeMethods.MsiOpenDatabase(filePath, IntPtr.Zero, out _handle), "Opening " + filePath);
        }

        /// <summary>
        /// Runs the query and gives the first field of the first row as text, or null when there is
        /// no row or the field is null.
        /// </summary>
        public object ExecuteScalar(string sql)
        {
            if (_handle == IntPtr.Zero)
                throw new ObjectDisposedException(nameof(Database));

            NativeMethods.Check(NativeMethods.MsiDatabaseOpenView(_handle, sql, out var view), "Opening the view");
            try
            {
                NativeMethods.Check(NativeMethods.MsiViewExecute(view, IntPtr.Zero), "Executing the view");
                var result = NativeMethods.MsiViewFetch(view, out var record);
                if (result == NativeMethods.ERROR_NO_MORE_ITEMS)
                    return null;
                NativeMethods.Check(result, "Fetching a record");
                try
                {
                    if (NativeMethods.MsiRecordIsNull(record, 1))
                        return null;
                    uint length = 256;
                    var buffer = new StringBuilder((int)length);
                    result = NativeMethods.MsiRecordGetString(record, 1, buffer, ref length);
                    if (result == NativeMethods.ERROR_MORE_DATA)
                    {
                        length++;
                        buffer = new StringBuilder((int)length);
                        result = NativeMethods.MsiRecordGetString(record, 1, buffer, ref length);
                    }
                    NativeMethods.Check(result, "Reading the field");
                    return buffer.ToString();
                }
                finally
                {
                    NativeMethods.MsiCloseHandle(record);
                }
            }
            finally
            {
                NativeMethods.MsiCloseHandle(view);
            }
        }

        public void Dispose()
        {
            if (_handle != IntPtr.Zero)
            {
                NativeMethods.MsiCloseHandle(_handle);
                _handle = IntPtr.Zero;
            }
        }
    }
}
