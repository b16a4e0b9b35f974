// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportResultBase (the rows of a report run, their view, and their conversion for printing).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;

namespace Lantedor.Synergis.Reporting
{
    public abstract class ReportResultBase : IDisposable
    {
        /// <summary>The lock the rows are changed under.</summary>
        protected readonly object m_eventSync = new object();

        private ReportCollectionView m_dataView;
        private CancellationTokenSource m_conversion;

        protected ReportResultBase()
        {
            InitializeDataTable();
        }

        public ReportBase Report { get; private set; }

        public DataTable Data { get; private set; }

        public ICollectionView DataView => m_dataView;

        /// <summary>Raised when the rows start to be converted for printing or export.</summary>
        public event EventHandler<ConversionStartedEventargs> ConversionStarted;

        protected internal virtual void Initialize(ReportBase report)
        {
            Guard.ArgumentNotNull(report, nameof(report));
            Report = report;
        }

        /// <summary>Starts over with an empty table.</summary>
        public virtual void InitializeDataTable()
        {
            Data = new DataTable();
            m_dataView = new ReportCollectionView(m_eventSync, Data.DefaultView);
        }

        /// <summary>A new view over the rows, e.g. after the table was replaced or merged.</summary>
        protected void InvalidateDataView()
        {
            var sorting = m_dataView?.SortDescriptions.ToList();
            m_dataView = new ReportCollectionView(m_eventSync, Data.DefaultView);
            sorting?.ForEach(m_dataView.SortDescriptions.Add);
        }

        /// <summary>Merges the rows of a query result into the table; true when rows were added.</summary>
        public virtual bool MergeResult(DataTable dt)
        {
            if (dt == null)
            {
                return false;
            }
            foreach (DataColumn column in dt.Columns.Cast<DataColumn>().ToList())
            {
                MergeAssociatedColumns(dt, column);
                RenameColumn(dt, column);
            }
            MergeRows(dt);
            return dt.Rows.Count > 0;
        }

        protected virtual void MergeRows(DataTable dt)
        {
            lock (m_eventSync)
            {
                Data.Merge(dt, PreserveChanges);
            }
            InvalidateDataView();
        }

        /// <summary>Adds the columns that go with a column of the result (names of the entities it holds); true when one was added.</summary>
        protected virtual bool MergeAssociatedColumns(DataTable dataTable, DataColumn dataColumn) =>
            ReportMergingMethods.Merge(Report?.Workspace?.Proxy, Report, dataTable, dataColumn);

        protected virtual void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
        }

        public virtual void ApplySorting()
        {
        }

        protected virtual void OnReportStarted(object sender, EventArgs eventArgs)
        {
            InitializeDataTable();
        }

        /// <summary>The rows to print: every row, with the given fields as columns.</summary>
        public virtual DataTable ConvertForPrinting(IList<string> fields, ReportPrintSettings settings)
        {
            var columns = (fields ?? Data.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList()).Where(Data.Columns.Contains).ToArray();
            return ConvertForPrinting(Data.DefaultView.ToTable(false, columns), settings);
        }

        /// <summary>The rows converted for printing: each row goes through ConvertRowsForPrinting.</summary>
        public virtual DataTable ConvertForPrinting(DataTable data, ReportPrintSettings settings)
        {
            Guard.ArgumentNotNull(data, nameof(data));
            var converted = data.Clone();
            foreach (DataColumn column in converted.Columns)
            {
                column.DataType = typeof(object);
            }
            var token = OnConversionStarted(data.Rows.Count);
            var success = true;
            var rows = data.Rows.Cast<DataRow>().Select(row => new RowConversion(row)).ToList();
            var bufferSize = settings != null && settings.ConversionBuffer > 0 ? settings.ConversionBuffer : Math.Max(1, rows.Count);
            for (int start = 0; start < rows.Count; start += bufferSize)
            {
                if (token.IsCancellationRequested)
                {
                    success = false;
                    break;
                }
                var chunk = rows.Skip(start).Take(bufferSize).ToList();
                ConvertRowsForPrinting(chunk, settings);
                foreach (var row in chunk)
                {
                    converted.Rows.Add(row.Values.Select(v => v.ConvertedValue ?? DBNull.Value).ToArray());
                }
            }
            OnConversionCompleted(converted, null, success, token.IsCancellationRequested);
            return converted;
        }

        protected virtual void ConvertRowsForPrinting(IList<RowConversion> rows, ReportPrintSettings settings)
        {
        }

        protected virtual CancellationToken OnConversionStarted(int totalRows)
        {
            m_conversion = new CancellationTokenSource();
            ConversionStarted?.Invoke(this, new ConversionStartedEventargs(totalRows));
            return m_conversion.Token;
        }

        protected virtual void OnConversionCompleted(DataTable datatable, DataTable footer, bool success, bool cancelled)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_conversion?.Dispose();
            }
        }

        /// <summary>Called when every answer of the query is merged.</summary>
        public virtual void PostProcess()
        {
        }

        /// <summary>One row being converted for printing: its cells, each with the value printed.</summary>
        public class RowConversion
        {
            private readonly Dictionary<string, RowValueConversion> m_values;

            public RowConversion(DataRow row)
            {
                Guard.ArgumentNotNull(row, nameof(row));
                Row = row;
                m_values = row.Table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => new RowValueConversion(c.ColumnName, row[c]), StringComparer.OrdinalIgnoreCase);
            }

            public DataRow Row { get; }

            /// <summary>The cells in column order.</summary>
            public IEnumerable<RowValueConversion> Values => Row.Table.Columns.Cast<DataColumn>().Select(c => m_values[c.ColumnName]);

            /// <summary>The cell of the column, or null when the row has no such column.</summary>
            public RowValueConversion this[string columnName] => columnName != null && m_values.TryGetValue(columnName, out var value) ? value : null;
        }

        /// <summary>One cell being converted: its value and the value printed.</summary>
        public class RowValueConversion
        {
            public RowValueConversion(string columnName, object value)
            {
                ColumnName = columnName;
                Value = value;
                ConvertedValue = value;
            }

            public string ColumnName { get; }

            public object Value { get; }

            public object ConvertedValue { get; set; }
        }

        /// <summary>Whether rows are being merged by a derived result (set around its own merges).</summary>
        protected bool m_isMergingRows;

        /// <summary>Whether the result is still working on its rows (e.g. loading or converting them).</summary>
        public bool IsProcessingData { get; protected set; }

        /// <summary>The sorting of the rows shown.</summary>
        public SortDescriptionCollection SortDescriptions => DataView.SortDescriptions;

        /// <summary>The datastore proxy of the report's workspace (null before the result belongs to a report).</summary>
        protected Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy => Report?.Workspace?.Proxy;

        /// <summary>The column of that name, added to the table when it has none.</summary>
        protected static DataColumn InsertColumn(DataTable dataTable, string columnName, Type type) =>
            ReportMergingMethods.InsertColumn(dataTable, columnName, type);

        /// <summary>Takes the rows out of the result.</summary>
        public virtual void RemoveRows(IList<DataRow> rows)
        {
            if (rows == null || rows.Count == 0)
            {
                return;
            }
            lock (m_eventSync)
            {
                foreach (var row in rows.Where(r => r.Table == Data && r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached).ToList())
                {
                    Data.Rows.Remove(row);
                }
            }
            InvalidateDataView();
        }

        /// <summary>Whether merging a query result keeps the changes made to rows already in the result.</summary>
        public bool PreserveChanges { get; set; }
    }
}
