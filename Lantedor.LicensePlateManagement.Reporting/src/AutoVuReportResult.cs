/*
 * Expands raw id and metadata columns of an AutoVu report's DataTable into readable columns.
 * MergeAssociatedColumns is called once per column. It first lets the base class and
 * AutoVuReportHelper merge camera, hit and LPR rule columns. It then handles three columns itself:
 * AttributesXml becomes one column per report metadata field, ZoneGuid gets a rule name column,
 * and LprUnitGuid gets source id and name columns, with names looked up through
 * Proxy.EntityManager. OnIsMergingChanged records in m_isMergingRows whether rows are being
 * merged.
 */
using System.Collections.Generic;
using System.Data;
using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.LicensePlateManagement.DataSet;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Reporting.AutoVu.Items;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    ///     Implements a report result base for AutoVu reports that are exportable
    ///     and that contain readings with occurrence (<see cref="IAutoVuExportableReport"/>).
    /// </summary>
    /// <seealso cref="Lantedor.Synergis.Reporting.AutoVu.AutoVuExportableReportResult" />
    public abstract class AutoVuReportResult : AutoVuExportableReportResult
    {
        public const string SpeedAnalyticName = "Speed";


        /// <summary>
        /// Returns true for AttributesXml, ZoneGuid and LprUnitGuid even if no value resolves. For
        /// any other column it returns the OR of the base and helper results.
        /// </summary>
        protected override bool MergeAssociatedColumns(DataTable dataTable, DataColumn dataColumn)
        {
            // The non-short-circuit |= runs every helper for every column, and each helper decides
            // for itself whether the column concerns it.
            bool associatedColumnMerged = base.MergeAssociatedColumns(dataTable, dataColumn);

            associatedColumnMerged |= AutoVuReportHelper.MergeCameraDeviceId(Proxy, dataTable, dataColumn);
            associatedColumnMerged |= AutoVuReportHelper.MergeHit(dataTable, dataColumn);
            associatedColumnMerged |= AutoVuReportHelper.MergeLprRule(Proxy, dataTable, dataColumn);

            if (dataColumn.ColumnName == "AttributesXml")
            {
                // When Report is not an AutoVuReport, no metadata columns are added, yet the
                // column still counts as handled.
                var report = Report as AutoVuReport;
                if (report != null)
                {
                    //This dictionary contains the inserted columns, indexed by their name.
                    var columns = new Dictionary<string, DataColumn>();
                    foreach (var field in report.MetadataFields)
                    {
                        DataColumn insertColumn = null;
                        // Speed gets a typed VehicleSpeed column, and every other metadata field
                        // gets a plain text column.
                        if (field.Name == "MD_Speed")
                        {
                            insertColumn = InsertColumn(dataTable, field.Name, typeof(VehicleSpeed));
                        }
                        else
                        {
                            insertColumn = InsertColumn(dataTable, field.Name, typeof(string));
                        }        
                        // If two fields share a name, only the first inserted column is tracked
                        // and receives values; the later one stays empty.
                        if (!columns.ContainsKey(field.Name))
                        {
                            columns.Add(field.Name, insertColumn);
                        }
                    }

                    foreach (DataRow row in dataTable.Rows)
                    {
                        var xmlMetadataValue = row[dataColumn.Ordinal];
                        // A non-string cell, such as DBNull, leaves this row's metadata columns
                        // unset instead of filling them with "-".
                        if (xmlMetadataValue is string)
                        {
                            // Extract the value for each of the metadata
                            var metadata = AutoVuReportHelper.ExtractMetadataValues((string)xmlMetadataValue, Proxy);

                            IBOSystemConfiguration systemConfiguration = Proxy.EntityManager.SystemConfiguration;
                            var customFieldKeys = new HashSet<string>();
                            foreach (var metadatum in metadata)
                            {
                                //It was a custom field indexed by the guid, we need to index it by the name now
                                if (systemConfiguration != null && System.Guid.TryParse(metadatum.Key.Remove(0, "MD_".Length), out var guid) && guid != System.Guid.Empty)
                                {
                                    var field = systemConfiguration.GetCustomField(guid);
                                    if (field != null)
                                    {
                                        var customFieldName = "MD_" + field.FieldName;
                                        if (columns.ContainsKey(customFieldName))
                                        {
                                            var datacolumn = columns[customFieldName];
                                            row[datacolumn.Ordinal] = metadatum.Value;
                                            customFieldKeys.Add(customFieldName);
                                        }
                                    }
                                }

                                // A key that already matches a column name is written directly,
                                // with speed text parsed into VehicleSpeed.
                                if (columns.ContainsKey(metadatum.Key))
                                {
                                    if (metadatum.Key == "MD_Speed")
                                    {
                                        row[columns[metadatum.Key]] = VehicleSpeed.ParseVehicleSpeed(metadatum.Value);
                                    }
                                    else
                                    {
                                        var datacolumn = columns[metadatum.Key];
                                        row[datacolumn.Ordinal] = metadatum.Value;
                                    }
                                }
                            }

                            // Every metadata column still unfilled in this row gets the
                            // placeholder "-", parsed into a VehicleSpeed for the speed column, so
                            // missing values look the same in every row.
                            foreach (var key in columns.Keys)
                            {
                                if (!metadata.ContainsKey(key) && !customFieldKeys.Contains(key))
                                {
                                    if (string.CompareOrdinal(key, "MD_Speed") == 0)
                                    {                                      
                                        row[columns[key]] = VehicleSpeed.ParseVehicleSpeed("-");
                                    }
                                    else
                                    {
                                        var insertedColumn = columns[key];
                                        row[insertedColumn.Ordinal] = "-";
                                    }
                                }
                            }
                        }
                    }
                }

                return true;
            }

            if (dataColumn.ColumnName == "ZoneGuid")
            {
                // ZoneGuid holds an LPR rule id, and the rule's name goes into the new ZoneName
                // column. ZoneName stays empty when the cell is not a Guid or the rule is not
                // found.
                DataColumn colZone = InsertColumn(dataTable, "ZoneName", typeof(string));
                foreach (DataRow row in dataTable.Rows)
                {
                    var guid = row[dataColumn.Ordinal];
                    if (guid is System.Guid)
                    {
                        System.Guid lprRuleGuid = (System.Guid)guid;
                        IBOLprRule lprRule = Proxy.EntityManager.GetEntity<IBOLprRule>(lprRuleGuid);
                        if (lprRule != null)
                        {
                            row[colZone.Ordinal] = lprRule.Name;
                        }
                    }
                }

                return true;
            }

            if (dataColumn.ColumnName == "LprUnitGuid")
            {
                DataColumn colSource = InsertColumn(dataTable, "SourceGuid", typeof(System.Guid));
                DataColumn colSourceName = InsertColumn(dataTable, "SourceName", typeof(string));
                foreach (DataRow row in dataTable.Rows)
                {
                    var guid = row[dataColumn.Ordinal];
                    if (guid is System.Guid)
                    {
                        System.Guid deviceGuid = (System.Guid)guid;
                        IBOEntity deviceEntity = Proxy.EntityManager.GetEntity<IBOEntity>(deviceGuid);
                        if (deviceEntity != null)
                        {
                            // Only when the device's master-role owner resolves to an entity is
                            // SourceGuid set to that owner id and SourceName set to the device's
                            // own name.
                            IBOEntity deviceEntityPatroller = Proxy.EntityManager.GetEntity<IBOEntity>(deviceEntity.Owners.MasterRole);
                            if (deviceEntityPatroller != null)
                            {
                                row[colSource.Ordinal] = deviceEntity.Owners.MasterRole;
                                row[colSourceName.Ordinal] = deviceEntity.Name;
                            }
                        }
                    }
                }

                return true;
            }

            // For a column none of the three cases above handle, the result reflects only what the
            // base and helpers merged.
            return associatedColumnMerged;
        }

        /// <summary>
        ///     Keeps track of whether the records are being merged.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="isMerging">To know if the report is being merged or not.</param>
        protected void OnIsMergingChanged(object sender, bool isMerging)
        {
            // The signature matches the image loader's DataIsMergingChanged event, which
            // AutoVuSupportImagesReportResult subscribes to this handler.
            m_isMergingRows = isMerging;
        }
    }
}
