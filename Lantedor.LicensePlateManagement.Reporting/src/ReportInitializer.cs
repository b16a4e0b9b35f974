using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using Lantedor.LicensePlateManagement.Common.Net.Connectivity;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.LicensePlateManagement.Resources.Images;
using Lantedor.Security.PasswordStrengthEstimation;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.Converters;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using EntityType = Lantedor.Synergis.Common.Enumerations.EntityType;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Controls initialization and loading of AutoVu reporting library.
    /// </summary>
    public static class ReportInitializer
    {
        #region Fields

		private static readonly Lantedor.Diagnostics.Logging.ILogger Logger = Lantedor.Diagnostics.Logging.GlobalLogManager.GetClassLogger(typeof(ReportInitializer));

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Loads this instance.
        /// </summary>
        public static void Load()
        {
            // Registers the private merge handlers of this class, found by their
            // MergeAssociatedColumns attribute, so they run when a report contains the named
            // column.
            ReportMergingMethods.Discover(typeof(ReportInitializer));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called to merge LPR camera device parameters.
        /// </summary>
        /// <param name="proxy">Proxy used to access the directory used for the merge.</param>
        /// <param name="report">The report that owns all the columns.</param>
        /// <param name="dataTable">The data table containing the columns to be merged.</param>
        /// <param name="dataColumn">The data column to merge.</param>
        [MergeAssociatedColumns("LprCameraDeviceId")]
        private static void OnMergeLprCameraDevice(IDatastoreProxy proxy, IReport report, DataTable dataTable, DataColumn dataColumn)
        {
            // Insert the column containing the LprCameraDevice name
            DataColumn qualifierColumn = ReportMergingMethods.InsertColumn(dataTable, "LprCameraDeviceName", typeof(string));

            // Iterate through all the rows
            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Add meaningful data to the column already only if row's fields are valid
                if (dataRow == null || dataRow.RowState == DataRowState.Detached || dataRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                // The source cell may hold DBNull or another type; only a Guid leads to a lookup,
                // so other rows keep an empty name.
                object dataColumnValue = dataRow[dataColumn.Ordinal];

                // Get the LprCameraDevice's name
                if (dataColumnValue is Guid)
                {
                    Guid lprCameraDeviceGuid = (Guid) dataColumnValue;
                    // An entity that cannot be resolved leaves the name cell empty rather than
                    // failing the whole merge.
                    IBODevice lprCameraDevice = proxy.EntityManager.GetEntity<IBODevice>(lprCameraDeviceGuid);
                    if (lprCameraDevice != null)
                    {
                        dataRow[qualifierColumn.Ordinal] = lprCameraDevice.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Called to merge LPR unit parameters.
        /// </summary>
        /// <param name="proxy">Proxy used to access the directory used for the merge.</param>
        /// <param name="report">The report that owns all the columns.</param>
        /// <param name="dataTable">The data table containing the columns to be merged.</param>
        /// <param name="dataColumn">The data column to merge.</param>
        [MergeAssociatedColumns("LprUnitGuid")]
        private static void OnMergeLprUnit(IDatastoreProxy proxy, IReport report, DataTable dataTable, DataColumn dataColumn)
        {
            // Insert the column containing the LprUnit name
            DataColumn qualifierColumn = ReportMergingMethods.InsertColumn(dataTable, "LprUnitName", typeof(string));

            // Iterate through all the rows
            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Add meaningful data to the column already only if row's fields are valid
                if (dataRow == null || dataRow.RowState == DataRowState.Detached || dataRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                // Values that are not a Guid are skipped, so the added name column stays empty for
                // those rows.
                object dataColumnValue = dataRow[dataColumn.Ordinal];

                // Get the LprUnit's name
                if (dataColumnValue is Guid)
                {
                    Guid lprUnitGuid = (Guid)dataColumnValue;
                    IBOLprUnit lprUnit = proxy.EntityManager.GetEntity<IBOLprUnit>(lprUnitGuid);
                    if (lprUnit != null)
                    {
                        dataRow[qualifierColumn.Ordinal] = lprUnit.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Called to merge rover parameters.
        /// </summary>
        /// <param name="proxy">Proxy used to access the directory used for the merge.</param>
        /// <param name="report">The report that owns all the columns.</param>
        /// <param name="dataTable">The data table containing the columns to be merged.</param>
        /// <param name="dataColumn">The data column to merge.</param>
        [MergeAssociatedColumns("PatrollerGuid")]
        private static void OnMergePatroller(IDatastoreProxy proxy, IReport report, DataTable dataTable, DataColumn dataColumn)
        {
            // Insert the column containing the rover name.
            DataColumn patrollerNameColumn = ReportMergingMethods.InsertColumn(dataTable, "PatrollerName", typeof(string));

            // Iterate through all the rows.
            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Add meaningful data to the column already only if row's fields are valid
                if (dataRow == null || dataRow.RowState == DataRowState.Detached || dataRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                // Same rule as the other merges: only Guid values are resolved, and an unknown
                // rover leaves the name empty.
                object dataColumnValue = dataRow[dataColumn.Ordinal];

                // Get the rover's name.
                if (dataColumnValue is Guid)
                {
                    Guid patrollerGuid = (Guid)dataColumnValue;
                    IBOPatroller patroller = proxy.EntityManager.GetEntity<IBOPatroller>(patrollerGuid);
                    if (patroller != null)
                    {
                        dataRow[patrollerNameColumn.Ordinal] = patroller.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Called to merge unit parameters.
        /// </summary>
        /// <param name="proxy">Proxy used to access the directory used for the merge.</param>
        /// <param name="report">The report that owns all the columns.</param>
        /// <param name="dataTable">The data table containing the columns to be merged.</param>
        /// <param name="dataColumn">The data column to merge.</param>
        [MergeAssociatedColumns("UnitGuid")]
        private static void OnMergeUnit(IDatastoreProxy proxy, IReport report, DataTable dataTable, DataColumn dataColumn)
        {
            // Insert the column containing the unit name.
            DataColumn unitNameColumn = ReportMergingMethods.InsertColumn(dataTable, "UnitName", typeof(string));
            DataColumn unitManufacturerColumn = ReportMergingMethods.InsertColumn(dataTable, "UnitManufacturer", typeof(string));
            DataColumn unitModelColumn = ReportMergingMethods.InsertColumn(dataTable, "UnitModel", typeof(string));
            // The type column holds the UnitType enumeration itself; every resolved row is set to
            // the Lpr value below.
            DataColumn unitTypeColumn = ReportMergingMethods.InsertColumn(dataTable, "UnitTypeName", typeof(UnitType));
            DataColumn unitIpAddressColumn = ReportMergingMethods.InsertColumn(dataTable, "UnitIpAddress", typeof(string));
            DataColumn unitMacAddressColumn = ReportMergingMethods.InsertColumn(dataTable, "UnitPhysicalAddress", typeof(string));
            DataColumn roleCurrentServerColumn = ReportMergingMethods.InsertColumn(dataTable, "RoleCurrentServer", typeof(Guid));
            DataColumn roleCurrentServerNameColumn = ReportMergingMethods.InsertColumn(dataTable, "RoleCurrentServerName", typeof(string));
            DataColumn unitFwVersionColumn = ReportMergingMethods.InsertColumn(dataTable, "UnitFirmwareVersion", typeof(string));
            DataColumn unitSecurityProtocolColumn = ReportMergingMethods.InsertColumn(dataTable, "UnitSecurityProtocol", typeof(string));
            DataColumn unitTimeZoneColumn = ReportMergingMethods.InsertColumn(dataTable, "UnitTimeZone", typeof(TimeZoneInfo));
            DataColumn unitTimeZoneNameColumn = ReportMergingMethods.InsertColumn(dataTable, "UnitTimeZoneName", typeof(string));
            DataColumn unitUserNameColumn = ReportMergingMethods.InsertColumn(dataTable, "UserName", typeof(string));
            DataColumn unitPasswordStrengthColumn = ReportMergingMethods.InsertColumn(dataTable, "Password", typeof(PasswordStrength));
            // Stays null when the privilege is missing, and the password is then never written to
            // the table.
            DataColumn unitPasswordColumn = null;
            DataColumn lastPasswordUpdatedColumn = null;

            // Add this column only if the user has the privilege
            if (proxy.SecurityManager.IsPrivilegeGranted(Privilege.ViewExportUnitPassword))
            {
                unitPasswordColumn = ReportMergingMethods.InsertColumn(dataTable, "DisplayablePassword", typeof(System.Security.SecureString));
            }

            // Always inserted, but written only when a report has fields and the unit has a last
            // change value.
            lastPasswordUpdatedColumn = ReportMergingMethods.InsertColumn(dataTable, "LastPasswordUpdated", typeof(DateTime));

            // Query this state one time only instead of many times in the loop below
            var hasSourceTimeZoneColumn = dataTable.Columns.Contains("SourceTimeZone");

            // Runs before the bulk queries, so hidden units are marked Deleted and skipped by
            // every later loop.
            RemoveHiddenEntities(proxy, dataTable, dataColumn);
            
            var entityGuidQuery = new EntityGuidQuery();
            // A set, so a unit that appears on several rows is added once and its owner is queried
            // once.
            var lprCameraGuidHashSet = new HashSet<IBOEntity>(); // hashset since we could get the same camera for multiple units
            // First queying the cameras
            foreach (DataRow dataRow in dataTable.Rows)
            {
                if (dataRow == null || dataRow.RowState == DataRowState.Detached || dataRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                Guid? guid = dataRow[dataColumn.Ordinal] as Guid?;
                // The ContainsKey test keeps duplicate Guids from being added twice to the query
                // dictionary, which would throw.
                if (guid.HasValue && guid.Value != Guid.Empty && !entityGuidQuery.QueryData.ContainsKey(guid.Value))
                {
                    // Get the lpr unit & the camera member data type.
                    var lprUnit = proxy.EntityManager.GetEntity<IBOEntity>((Guid)guid,false);
                    // Only LPR units go into the bulk query; rows with other entity types are left
                    // to the per-row lookup below.
                    if (lprUnit != null && lprUnit.Type == (EntityType)Lantedor.LicensePlateManagement.DataModel.EntityType.LprUnit)
                    {
                        lprCameraGuidHashSet.Add(lprUnit);

                        entityGuidQuery.QueryData.Add(((Guid)guid), new EntityGuidQueryData(((Guid)guid), (Lantedor.Synergis.Common.Enumerations.EntityType)Lantedor.LicensePlateManagement.DataModel.EntityType.LprUnit, ValidFlags.AllNoJoin));
                    }
                }
            }

            // Loads all listed units in one round trip, so the GetEntity calls in the row loop can
            // use them instead of one query per row.
            proxy.EntityManager.EntityQuery(entityGuidQuery);

            // Then we query the video units from those cameras
            entityGuidQuery = new EntityGuidQuery();
            foreach (var iboCamera in lprCameraGuidHashSet)
            {
                if (iboCamera != null)
                {
                    // The owner role of each unit is queried as a video unit with its members, as
                    // a second batch after the units are known.
                    var deviceGuid = iboCamera.Owners.MasterRole;
                    entityGuidQuery.AddQuery(deviceGuid, EntityType.VideoUnit, ValidFlags.AllNoJoinButMembers);
                }
            }

            proxy.EntityManager.EntityQuery(entityGuidQuery);

            // Iterate through all the rows.
            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Add meaningful data to the column already only if row's fields are valid
                if (dataRow == null || dataRow.RowState == DataRowState.Detached || dataRow.RowState == DataRowState.Deleted)
	            {
		            continue;
                }

                // Falls back to the source time zone text for an empty cell; a unit with a time
                // zone overwrites it further down.
                if (hasSourceTimeZoneColumn && string.IsNullOrWhiteSpace(dataRow[unitTimeZoneNameColumn.Ordinal] as string))
                {
                    dataRow[unitTimeZoneNameColumn.Ordinal] = dataRow["SourceTimeZone"];
                }

                object dataColumnValue = dataRow[dataColumn.Ordinal];
                
                // Get the unit's details.
                if (dataColumnValue is Guid)
	            {
		            Guid unitGuid = (Guid)dataColumnValue;
                    IBOLprUnit lprUnit = proxy.EntityManager.GetEntity<IBOLprUnit>(unitGuid);
                    if (lprUnit != null)
					{
                        string firmwareVersion = lprUnit.FirmwareVersion;
                        // The version of the installed LPR application, when one exists, takes
                        // precedence over the unit firmware version.
                        var installedLpr = lprUnit.GetInstalledApplication(LprApplicationType.LPR); 
                        if(installedLpr != null)
                        {
                            firmwareVersion = installedLpr.Version;
                        }
                        
                        dataRow[unitManufacturerColumn.Ordinal] = lprUnit.Manufacturer;
                        dataRow[unitModelColumn.Ordinal] = lprUnit.Model;
                        dataRow[unitTypeColumn.Ordinal] = Lantedor.Synergis.Common.Enumerations.UnitType.Lpr;
                        dataRow[unitNameColumn.Ordinal] = lprUnit.Name;
                        dataRow[unitIpAddressColumn.Ordinal] = lprUnit.IPAddress;
                        bool physicalAddressIsNone = object.Equals(lprUnit.PhysicalAddress, PhysicalAddress.None);
                        // A unit with no physical address shows its serial number in the MAC
                        // column instead.
                        dataRow[unitMacAddressColumn.Ordinal] = physicalAddressIsNone ? lprUnit.SerialNumber : ReportMergingMethods.ConvertToMAC(lprUnit.PhysicalAddress);
                        dataRow[unitFwVersionColumn.Ordinal] = firmwareVersion;
                        dataRow[unitTimeZoneColumn.Ordinal] = lprUnit.TimeZone;

                        // Try to get the name of the owner of the entity (if there is one)
                        if (lprUnit.Owners.Count > 0 && lprUnit.Owners.MasterRole != Guid.Empty)
                        {
                            Guid masterRoleGuid = lprUnit.Owners.MasterRole;
                            IBOEntity owner = proxy.EntityManager.GetEntity<IBOEntity>(masterRoleGuid);
                            if (owner != null)
                            {
                                dataRow[roleCurrentServerNameColumn.Ordinal] = owner.Name;
                            }
                            dataRow[roleCurrentServerColumn.Ordinal] = masterRoleGuid;
                        }

                        // Reading the user name may throw; the cell is then left empty and the
                        // rest of the row is still filled.
                        try
                        {
                        dataRow[unitUserNameColumn.Ordinal] = lprUnit.Username;
                        }
                        catch
                        {
                            //This can fail if the unit is made with a different version of AE
                        }
                        // Add this column only if the user has requested it
                        if (report?.Fields != null && report.Fields.Contains("Password"))
                        {
                            // Units without a physical address get the not-applicable strength
                            // instead of the value the unit reports.
                            if (physicalAddressIsNone)
                            {
                                dataRow[unitPasswordStrengthColumn.Ordinal] = PasswordStrength.NotApplicableNone;
                            }
                            else
                            {
                                dataRow[unitPasswordStrengthColumn.Ordinal] = lprUnit.PasswordStrength;
                            }
                        }

                        var unitTimeZone = lprUnit.TimeZone;
                        if (unitTimeZone != null)
                        {
                            dataRow[unitTimeZoneNameColumn.Ordinal] = unitTimeZone.DisplayName;
                        }

                        // Add this column only if the user has requested it

                        if (report?.Fields != null)
                        {
                            if (unitPasswordColumn != null)
                            {
                                // The password is written only with the privilege, a non-null
                                // value and the DisplayablePassword field requested.
                                if (lprUnit.Password != null && report.Fields.Contains("DisplayablePassword"))
                                {
                                    dataRow[unitPasswordColumn.Ordinal] = lprUnit.Password;
                                }
                            }

                            if (lastPasswordUpdatedColumn != null)
                            {
                                if(lprUnit.LastPasswordChange != null)
                                    dataRow[lastPasswordUpdatedColumn.Ordinal] = lprUnit.LastPasswordChange;
                            }
                        }
                        bool unitUsesConnectionInfo = lprUnit.ConnectionInfo != null;
                        ConnectionScheme? unitConnectionScheme = lprUnit.ConnectionInfo?.ConnectionScheme;
                        bool unitSupportsLPR = lprUnit.SupportsLPMProtocol;
                        bool unitIsMobile = lprUnit.LprUnitType == LprUnitType.MobileFixedLPR;
                        bool unitIsFederated = lprUnit.IsFederated;
                        Logger.TraceDebug($"Setting the Security Protocol column for '{lprUnit.Name}' (LPR unit): \n " +
                            $"ConnectionInfoExists = '{unitUsesConnectionInfo}', ConnectionScheme = '{unitConnectionScheme}', SupportsLPMProtocol = '{unitSupportsLPR}', " +
                            $"UnitIsMobile = '{unitIsMobile}', UnitIsFederated = '{unitIsFederated}'");
                        // Tls and Starttls both count as the secure HTTPS label; Plaintext gets
                        // the HTTP label.
                        var unitUsesHttps = unitUsesConnectionInfo && (unitConnectionScheme == ConnectionScheme.Tls || unitConnectionScheme == ConnectionScheme.Starttls);
                        var unitUsesHttp = unitUsesConnectionInfo && unitConnectionScheme == ConnectionScheme.Plaintext;
                        // Mobile and federated units get no security protocol text; the cell stays
                        // empty.
                        if (!unitIsMobile && !unitIsFederated)
                        {
                            if (unitUsesHttps)
                            {
                                dataRow[unitSecurityProtocolColumn.Ordinal] = Lantedor.Sentinel.Resources.TLanguage.GetString((int)TokenCRC.MessagesAutovuHttpsSecureAppliance);
                            }
                            else if (unitUsesHttp)
                            {
                                dataRow[unitSecurityProtocolColumn.Ordinal] = Lantedor.Sentinel.Resources.TLanguage.GetString((int)TokenCRC.MessagesAutovuHttpAppliance);

                            }
                            else if (unitSupportsLPR)
                            {
                                dataRow[unitSecurityProtocolColumn.Ordinal] = Lantedor.Sentinel.Resources.TLanguage.GetString((int)TokenCRC.MessagesAutovuLicensePlateManagement);
                            }
                            else
                            {
                                // With no HTTP scheme and no LPM protocol, Ssh is reported as such
                                // and every other case falls back to Telnet.
                                if (unitUsesConnectionInfo && unitConnectionScheme == ConnectionScheme.Ssh)
                                {
                                    dataRow[unitSecurityProtocolColumn.Ordinal] = Lantedor.Sentinel.Resources.TLanguage.GetString((int)TokenCRC.MessagesAutovuSshAppliance);
                                }
                                else
                                {
                                    dataRow[unitSecurityProtocolColumn.Ordinal] = Lantedor.Sentinel.Resources.TLanguage.GetString((int)TokenCRC.MessagesAutovuTelnetAppliance);
                                }
                            }
                        }
					}
				}
            }
		}

        private static void RemoveHiddenEntities(IDatastoreProxy proxy, DataTable dataTable, DataColumn dataColumn)
        {
            // The list is built first because the rows cannot be deleted while the table is being
            // enumerated.
            List<DataRow> rowsToRemove = dataTable.AsEnumerable().Where(dataRow => dataRow[dataColumn.Ordinal] is Guid).Where(dataRow =>
            {
                IBOEntity camera = proxy.EntityManager.GetEntity<IBOLprUnit>((Guid)dataRow[dataColumn.Ordinal]);
                return camera != null && camera.HiddenFromUI;
            }).ToList();

            foreach (var row in rowsToRemove)
            {
                // Delete marks the row Deleted and does not remove it, which is why later loops
                // test RowState.
                row.Delete();
            }
        }

        #endregion
    }
}
