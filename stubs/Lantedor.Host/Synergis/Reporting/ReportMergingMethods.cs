// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportMergingMethods: the merge handlers plug-ins register, run on result columns they name.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting
{
    public static class ReportMergingMethods
    {
        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, List<MethodInfo>> s_handlers = new Dictionary<string, List<MethodInfo>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Registers the static methods of the type marked with MergeAssociatedColumnsAttribute, each for its column.</summary>
        public static void Discover(Type type)
        {
            Guard.ArgumentNotNull(type, nameof(type));
            foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (var attribute in method.GetCustomAttributes<MergeAssociatedColumnsAttribute>())
                {
                    lock (s_lock)
                    {
                        if (!s_handlers.TryGetValue(attribute.ColumnName, out var methods))
                        {
                            s_handlers[attribute.ColumnName] = methods = new List<MethodInfo>();
                        }
                        if (!methods.Contains(method))
                        {
                            methods.Add(method);
                        }
                    }
                }
            }
        }

        /// <summary>The columns that have a merge handler.</summary>
        public static IReadOnlyCollection<string> RegisteredColumns
        {
            get { lock (s_lock) { return s_handlers.Keys.ToList(); } }
        }

        /// <summary>Runs the handlers registered for the column; true when one ran.</summary>
        public static bool Merge(IDatastoreProxy proxy, IReport report, DataTable dataTable, DataColumn dataColumn)
        {
            List<MethodInfo> methods;
            lock (s_lock)
            {
                if (dataColumn == null || !s_handlers.TryGetValue(dataColumn.ColumnName, out methods))
                {
                    return false;
                }
                methods = methods.ToList();
            }
            foreach (var method in methods)
            {
                try
                {
                    method.Invoke(null, new object[] { proxy, report, dataTable, dataColumn });
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            return methods.Count > 0;
        }

        /// <summary>The column of that name, added at the end of the table when missing.</summary>
        public static DataColumn InsertColumn(DataTable dataTable, string columnName, Type type)
        {
            Guard.ArgumentNotNull(dataTable, nameof(dataTable));
            return dataTable.Columns.Contains(columnName) ? dataTable.Columns[columnName] : dataTable.Columns.Add(columnName, type);
        }

        /// <summary>The address as six hexadecimal pairs separated by dashes.</summary>
        public static string ConvertToMAC(PhysicalAddress address)
        {
            return address == null ? string.Empty : string.Join("-", address.GetAddressBytes().Select(b => b.ToString("X2")));
        }
    }
}
