// Stand-in for the host platform's correlation data source base: a role's source of data (datums) for the correlation
// engine. InitializeDataSource publishes its registration (what it offers); QueryAsync hands a query to the source.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Correlation;
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Correlation.Models;
using Lantedor.Platform.Interfaces.Correlation;
using Lantedor.Sentinel.Common.DataSet.Correlation;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Correlation;

namespace Lantedor.Platform.Correlation
{
    public abstract class CorrelationDataSource
    {
        /// <summary>The stand-in keeps no cache: both values are taken and not used.</summary>
        protected CorrelationDataSource(bool usesCache, int cacheTimeoutMs)
        {
            Logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        protected IInstanceLogger Logger { get; }

        public abstract Guid DataType { get; }

        public abstract string DataTypeName { get; }

        protected abstract bool IsEventDriven { get; }

        protected abstract bool IsInitiallyEnabled { get; }

        protected abstract bool SupportsTemporalSearch { get; }

        protected abstract bool SupportsSpatialSearch { get; }

        protected virtual IList<EntityType> RequiredExpansionTypes => new List<EntityType>();

        protected abstract IList<EntityType> SupportedCustomFieldEntityTypes { get; }

        protected abstract IList<CorrelationSupportedSearchParameter> SupportedSearchParameters { get; }

        protected abstract IList<CorrelationReportColumn> ReportColumns { get; }

        protected abstract DatumVisualModel GetDatumDescriptor();

        protected abstract Task ProcessCorrelationQuery(CorrelationDataSourceQuery query, Action<IList<Datum>> rowsReady, CancellationToken cancellation);

        /// <summary>What the source offers to the correlation engine, read when it is initialized; null before.</summary>
        public IDataSourceRegistration Registration { get; private set; }

        protected void InitializeDataSource()
        {
            Registration = new DataSourceRegistration(DataType, DataTypeName, SupportedSearchParameters, ReportColumns);
        }

        /// <summary>The engine's call: runs the query, each batch of datums going to <paramref name="rowsReady"/>.</summary>
        public Task QueryAsync(CorrelationDataSourceQuery query, Action<IList<Datum>> rowsReady, CancellationToken cancellation)
            => ProcessCorrelationQuery(query, rowsReady, cancellation);

        private sealed class DataSourceRegistration : IDataSourceRegistration
        {
            public DataSourceRegistration(Guid dataType, string dataTypeName, IList<CorrelationSupportedSearchParameter> parameters, IList<CorrelationReportColumn> columns)
            {
                DataType = dataType;
                DataTypeName = dataTypeName;
                SupportedSearchParameters = parameters;
                ReportColumns = columns;
            }

            public Guid DataType { get; }
            public string DataTypeName { get; }
            public IList<CorrelationSupportedSearchParameter> SupportedSearchParameters { get; }
            public IList<CorrelationReportColumn> ReportColumns { get; }

            /// <summary>The product's images are not in this tree: none.</summary>
            public System.Windows.Media.ImageSource Icon => null;

            /// <summary>The data sources here answer queries; none searches by place or pushes events.</summary>
            public bool SupportsSpatialSearch => false;

            public bool IsEventDriven => false;

            /// <summary>A data source is on once it has registered.</summary>
            public bool IsEnabled => true;
        }

        /// <summary>How correlation values are written.</summary>
        public static class Format
        {
            /// <summary>The template that names a text resource: "{{id}}".</summary>
            public static string Template(int resourceId) => "{{" + resourceId.ToString(CultureInfo.InvariantCulture) + "}}";

            /// <summary>A Guid written in its culture-independent form (32 digits with hyphens).</summary>
            public static string ToStringDetail(Guid value) => value.ToString("D", CultureInfo.InvariantCulture);
        }
    }
}
