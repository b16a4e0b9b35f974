/*
 * Turns raw plate-read, hit and patroller-position rows from the typed report dataset into
 * report-ready tables and objects. The FormatDataTable overloads drive each report: for reads and
 * hits they first append object columns built by BuildReadData or BuildHitData, then walk the
 * table's columns, renaming each to a shared report name and letting the Merge methods add derived
 * columns such as source entity names, event types, rule names and hit type names. Hit metadata is
 * read from an attributes XML document through GetAttributeValue, which ExtractAcceptedReason also
 * uses to match configured label values. The other helpers size letter pages, refit a map around a
 * set of coordinates with a buffer, and list metadata fields from the system's plate management
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

using Lantedor.Directory.Proxy.Helpers;

using Lantedor.Epsilon.Common.Interfaces.Workspace;

using Lantedor.Geometry;

using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;
using Lantedor.LicensePlateManagement.Common.Xml;

using Lantedor.Mapping.Interface;

using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Reporting;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Resources;
using Lantedor.Platform.Windows.Controls.Maps;

using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Resources;

using Lantedor.Synergis.Common;

using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Reporting.AutoVu.Converters;
using Lantedor.Synergis.Reporting.AutoVu.Items;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Fields;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    using HitType = Lantedor.LicensePlateManagement.Common.Enumerations.HitType;
    using HitUserAction = Lantedor.LicensePlateManagement.Common.Enumerations.HitUserAction;
    /// <summary>
    /// Helper class for License Plate Manager reports.
    /// </summary>
    public static class AutoVuReportHelper
    {
        #region Fields

        /// <summary>
        /// Portrait page height; GetLetterReportPaperSize swaps it with the width for landscape, so
        /// these two values serve both orientations.
        /// </summary>
        public static readonly int PortraitPageHeight = 1100;
        public static readonly int PortraitPageWidth = 850;

        /// <summary>
        /// Attribute names read from each child element by ExtractMetadataValues: the field's name
        /// and, as a second way to locate the custom field, its GUID.
        /// </summary>
        private static readonly XName XGuidAttribute = XName.Get("customFieldGuid");
        private static readonly XName XNameAttribute = XName.Get("Name");

        #endregion Fields

        #region Methods


        /// <summary>
        /// Appends the custom columns.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public static void AppendCustomColumns(AutoVuDataSet.ReadsDataTable dt)
        {
            // Adds a column typed as PlateRead so each row carries a complete read object next to
            // its raw values; the loop below fills it row by row.
            var dcPlateRead1 = ReportHelper.InsertColumn(dt, nameof(AutoVuDataSet.ReadsRow.PlateRead1), typeof(PlateRead));

            foreach (var drRead in dt)
            {
                // BuildReadData maps null columns to defaults and decodes the images, so every row
                // yields exactly one PlateRead object.
                var plateRead = BuildReadData(drRead);
                drRead[dcPlateRead1] = plateRead;
            }
        }

        /// <summary>
        /// Appends the custom columns.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="dt">The dt.</param>
        public static void AppendCustomColumns(IDatastoreProxy proxy, AutoVuDataSet.HitsDataTable dt)
        {
            // All extra columns are inserted before the loop so each row can be written by column
            // reference; SourceEntityGuid receives the row's rule GUID, and the others are filled
            // from the HitRead built for that row.
            var dcSourceEntityGuid = ReportHelper.InsertColumn(dt, "SourceEntityGuid", typeof(Guid));
            var dcHitRead = ReportHelper.InsertColumn(dt, nameof(AutoVuDataSet.HitsRow.HitRead), typeof(HitRead));
            var dcPlateRead1 = ReportHelper.InsertColumn(dt, nameof(AutoVuDataSet.HitsRow.PlateRead1), typeof(PlateRead));
            var dcPlateRead2 = ReportHelper.InsertColumn(dt, nameof(AutoVuDataSet.HitsRow.PlateRead2), typeof(PlateRead));
            var dcLongitude = ReportHelper.InsertColumn(dt, nameof(AutoVuDataSet.HitsRow.Longitude), typeof(double));
            var dcLatitude = ReportHelper.InsertColumn(dt, nameof(AutoVuDataSet.HitsRow.Latitude), typeof(double));
            var dcLprAcceptReason = ReportHelper.InsertColumn(dt, nameof(AutoVuDataSet.HitsRow.LprAcceptReason), typeof(string));
            var dcAddress = ReportHelper.InsertColumn(dt, nameof(AutoVuDataSet.HitsRow.Address), typeof(string));
            var dcLprHitIsEnforced = ReportHelper.InsertColumn(dt, nameof(AutoVuDataSet.HitsRow.LprHitIsEnforced), typeof(bool));

            foreach (var drHit in dt)
            {
                // Add a custom column for LPR Rule GUID
                if (!drHit.IsLprRuleIdNull())
                {
                    // Rows without a rule leave SourceEntityGuid unset rather than storing an
                    // empty GUID.
                    drHit[dcSourceEntityGuid] = drHit.LprRuleId;
                }

                // Convert the data into an abstract object
                var hitData = BuildHitData(proxy, drHit);

                // Don't go any further if the hit data is null
                if (hitData != null && hitData.PlatesRead.Length > 0)
                {
                    drHit[dcLprAcceptReason] = hitData.AcceptReason;
                    
                    // PlatesRead holds one or two reads in order; when only one read exists the
                    // second column is set to null.
                    var plateRead1 = hitData.PlatesRead[0];
                    var plateRead2 = hitData.PlatesRead.Length > 1 ? hitData.PlatesRead[1] : null;

                    drHit[dcPlateRead1] = plateRead1;
                    drHit[dcPlateRead2] = plateRead2;
                    
                    // The map point and address come from the second read when there are two,
                    // otherwise from the first; for example, with reads A and B the longitude,
                    // latitude and address columns all describe B.
                    var plateRead = hitData.PlatesRead.Length > 1 ? hitData.PlatesRead[1] : hitData.PlatesRead[0];
                    if (plateRead != null)
                    {
                        drHit[dcLongitude] = plateRead.Location.X;
                        drHit[dcLatitude] = plateRead.Location.Y;
                        // The address is the civic number and a space, only when the number is
                        // positive, followed by the street's extracted address text; for example
                        // number 12 gives "12 " plus the street text, while 0 gives the street
                        // text alone.
                        drHit[dcAddress] = $"{(plateRead.Location.CivicNumber > 0 ? $"{plateRead.Location.CivicNumber} " : string.Empty)}{Location.ExtractAddress(plateRead.Location.StreetName)}";
                    }
                }

                // Runs for every row whatever its reads, so each row gets its HitRead object, an
                // accept reason that falls back to an empty string when none was set, and an
                // enforcement flag that is true only when the user action is Enforced.
                drHit[dcLprAcceptReason] = hitData?.AcceptReason ?? string.Empty;
                drHit[dcHitRead] = hitData;
                drHit[dcLprHitIsEnforced] = hitData?.ActionTaken == HitUserAction.Enforced;
            }
        }

        /// <summary>
        /// Builds a single hit object based on a dynamic row object
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        public static HitRead BuildHitData(IDatastoreProxy proxy, AutoVuDataSet.HitsRow row)
        {
            // Builds the hit from the row's top-level columns; nullable GUIDs fall back to
            // Guid.Empty and a missing reject reason to an empty string. HitType and ActionTaken
            // are cast straight from the stored integers, and SourceId is taken from the first
            // read's unit.
            var hitRead = new HitRead
            {
                Id = row.HitId,
                SourceId = row.IsRead1UnitIdNull() ? Guid.Empty : row.Read1UnitId,
                HitType = (HitType)row.HitType,
                ActionTaken = (HitUserAction)row.UserActionType,
                LprRuleId = row.IsLprRuleIdNull() ? Guid.Empty : row.LprRuleId,
                RejectReason = row.IsRejectReasonNull() ? string.Empty : row.RejectReason,
                Timestamp = row.TimestampUtc
            };

            // When the watermark column is null the hit keeps its default watermark; otherwise
            // true maps to Valid and false to Invalid, and both reads below copy this same state.
            if (!row.IsHasValidWatermarkNull())
            {
                hitRead.Watermark = ConvertToWatermarkState(row.HasValidWatermark);
            }

            // Read 1
            PlateRead plateRead1 = null;
            // The first read is built only when its id is set; the hit's UserId comes from this
            // read's user, so a hit without a first read keeps its default UserId.
            if (!row.IsRead1IdNull())
            {
                hitRead.UserId = row.IsRead1UserIdNull() ? Guid.Empty : row.Read1UserId;

                // Every nullable column falls back to Guid.Empty, an empty string, false or
                // DateTime.MinValue, so consumers of the object never meet DBNull; the rule id is
                // the hit's rule, shared by both reads.
                plateRead1 = new PlateRead
                {
                    Id = row.IsRead1IdNull() ? Guid.Empty : row.Read1Id,
                    SourceId = row.IsRead1UnitIdNull() ? Guid.Empty : row.Read1UnitId,
                    HitType = hitRead.HitType,
                    IsProtected = row.IsProtected,
                    LotId = row.IsRead1LotIdNull() ? Guid.Empty : row.Read1LotId,
                    Plate = new Plate(row.IsRead1PlateNull() ? string.Empty : row.Read1Plate)
                    {
                        State = row.IsRead1PlateStateNull() ? null : row.Read1PlateState
                    },
                    PatrollerId = row.IsRead1PatrollerIdNull() ? Guid.Empty : row.Read1PatrollerId,
                    PermitCategoryId = row.IsRead1PermitCategoryIdNull() ? Guid.Empty : row.Read1PermitCategoryId,
                    UserId = row.IsRead1UserIdNull() ? Guid.Empty : row.Read1UserId,
                    UnitId = row.IsRead1UnitIdNull() ? Guid.Empty : row.Read1UnitId,
                    ManualRead = !row.IsRead1IsManualReadNull() && row.Read1IsManualRead,
                    EditedRead = !row.IsRead1IsEditedReadNull() && row.Read1IsEditedRead,
                    Timestamp = row.IsRead1TimestampUtcNull() ? DateTime.MinValue : row.Read1TimestampUtc,
                    RuleId = row.IsLprRuleIdNull() ? Guid.Empty : row.LprRuleId,
                    ZoneId = row.IsRead1ZoneIdNull() ? Guid.Empty : row.Read1ZoneId,
                    DeviceId = row.IsRead1LprCameraDeviceIdNull() ? Guid.Empty : row.Read1LprCameraDeviceId,
                    AttributesXml = row.IsRead1AttributesXmlNull() ? null : row.Read1AttributesXml,
                    LinkedReadId = row.IsRead1LinkedReadIdNull() ? Guid.Empty : row.Read1LinkedReadId,
                    Watermark = hitRead.Watermark
                };

                // Missing coordinates default to 0.0, a missing civic number to 0 and a missing
                // street to an empty string.
                var location = new Location(row.IsRead1XNull() ? 0.0 : row.Read1X, row.IsRead1YNull() ? 0.0 : row.Read1Y)
                {
                    CivicNumber = row.IsRead1CivicNumberNull() ? 0 : row.Read1CivicNumber,
                    StreetName = row.IsRead1StreetNull() ? string.Empty : row.Read1Street
                };
                plateRead1.Location = location;

                // Thumbnails fill the short-named image properties and full images the Full ones;
                // each is decoded only when its column holds data, so an absent image leaves its
                // property unset.
                if (!row.IsRead1LprThumbnailImageNull())
                {
                    plateRead1.LprImage = ReportHelper.ExtractImage(row.Read1LprThumbnailImage);
                }

                if (!row.IsRead1LprImageNull())
                {
                    plateRead1.LprImageFull = ReportHelper.ExtractImage(row.Read1LprImage);
                }

                if (!row.IsRead1ContextThumbnailImageNull())
                {
                    plateRead1.ContextImage = ReportHelper.ExtractImage(row.Read1ContextThumbnailImage);
                }

                if (!row.IsRead1ContextImageNull())
                {
                    plateRead1.ContextImageFull = ReportHelper.ExtractImage(row.Read1ContextImage);
                }

                if (!row.IsRead1OverviewOrTireThumbnailImageNull())
                {
                    plateRead1.OverviewOrTireImage = ReportHelper.ExtractImage(row.Read1OverviewOrTireThumbnailImage);
                }

                if (!row.IsRead1OverviewOrTireImageNull())
                {
                    plateRead1.OverviewOrTireImageFull = ReportHelper.ExtractImage(row.Read1OverviewOrTireImage);
                }

                if (!row.IsRead1AttributesXmlNull())
                {
                    plateRead1.AttributesXml = row.Read1AttributesXml;
                }
            }

            // Read 2
            PlateRead plateRead2 = null;
            // The second read is built from the Read2 columns in the same way and only when its id
            // is set; unlike the first, it does not set the hit's UserId.
            if (!row.IsRead2IdNull())
            {
                plateRead2 = new PlateRead
                {
                    Id = row.IsRead2IdNull() ? Guid.Empty : row.Read2Id,
                    SourceId = row.IsRead2UnitIdNull() ? Guid.Empty : row.Read2UnitId,
                    HitType = hitRead.HitType,
                    IsProtected = row.IsProtected,
                    LotId = row.IsRead2LotIdNull() ? Guid.Empty : row.Read2LotId,
                    Plate = new Plate(row.IsRead2PlateNull() ? string.Empty : row.Read2Plate)
                    {
                        State = row.IsRead2PlateStateNull() ? null : row.Read2PlateState
                    },
                    PatrollerId = row.IsRead2PatrollerIdNull() ? Guid.Empty : row.Read2PatrollerId,
                    PermitCategoryId = row.IsRead2PermitCategoryIdNull() ? Guid.Empty : row.Read2PermitCategoryId,
                    UserId = row.IsRead2UserIdNull() ? Guid.Empty : row.Read2UserId,
                    UnitId = row.IsRead2UnitIdNull() ? Guid.Empty : row.Read2UnitId,
                    ManualRead = !row.IsRead2IsManualReadNull() && row.Read2IsManualRead,
                    EditedRead = !row.IsRead2IsEditedReadNull() && row.Read2IsEditedRead,
                    Timestamp = row.IsRead2TimestampUtcNull() ? DateTime.MinValue : row.Read2TimestampUtc,
                    RuleId = row.IsLprRuleIdNull() ? Guid.Empty : row.LprRuleId,
                    ZoneId = row.IsRead2ZoneIdNull() ? Guid.Empty : row.Read2ZoneId,
                    DeviceId = row.IsRead2LprCameraDeviceIdNull() ? Guid.Empty : row.Read2LprCameraDeviceId,
                    AttributesXml = row.IsRead2AttributesXmlNull() ? null : row.Read2AttributesXml,
                    LinkedReadId = row.IsRead2LinkedReadIdNull() ? Guid.Empty : row.Read2LinkedReadId,
                    Watermark = hitRead.Watermark
                };

                // Here the street is passed through Location.ExtractAddress before it is stored on
                // the location.
                var location = new Location(row.IsRead2XNull() ? 0.0 : row.Read2X, row.IsRead2YNull() ? 0.0 : row.Read2Y)
                {
                    CivicNumber = row.IsRead2CivicNumberNull() ? 0 : row.Read2CivicNumber,
                    StreetName = row.IsRead2StreetNull() ? string.Empty : Location.ExtractAddress(row.Read2Street)
                };
                plateRead2.Location = location;

                if (!row.IsRead2LprThumbnailImageNull())
                {
                    plateRead2.LprImage = ReportHelper.ExtractImage(row.Read2LprThumbnailImage);
                }

                if (!row.IsRead2LprImageNull())
                {
                    plateRead2.LprImageFull = ReportHelper.ExtractImage(row.Read2LprImage);
                }

                if (!row.IsRead2ContextThumbnailImageNull())
                {
                    plateRead2.ContextImage = ReportHelper.ExtractImage(row.Read2ContextThumbnailImage);
                }

                if (!row.IsRead2ContextImageNull())
                {
                    plateRead2.ContextImageFull = ReportHelper.ExtractImage(row.Read2ContextImage);
                }

                if (!row.IsRead2OverviewOrTireThumbnailImageNull())
                {
                    plateRead2.OverviewOrTireImage = ReportHelper.ExtractImage(row.Read2OverviewOrTireThumbnailImage);
                }

                if (!row.IsRead2OverviewOrTireImageNull())
                {
                    plateRead2.OverviewOrTireImageFull = ReportHelper.ExtractImage(row.Read2OverviewOrTireImage);
                }

                if (!row.IsRead2AttributesXmlNull())
                {
                    plateRead2.AttributesXml = row.Read2AttributesXml;
                }
            }

            // Extract Hit Metadata
            if (!row.IsAttributesXmlNull() && !string.IsNullOrWhiteSpace(row.AttributesXml))
            {
                // Metadata is read only when the hit's attributes XML is present and not blank;
                // otherwise Category, State, AcceptReason, PermitId, MatchPlate and AttributesXml
                // stay unset. Parse throws on malformed XML, and this method does not catch it.
                var xmlDoc = XDocument.Parse(row.AttributesXml);
                // GetAttributeValue returns an empty string when no element carries the name, so
                // each property set from it in this block is never null.
                hitRead.Category = GetAttributeValue(xmlDoc, "Category");

                // Only three hit types read extra metadata; any other type gets just the category,
                // the match plate and the raw XML.
                switch (hitRead.HitType)
                {
                    case HitType.ListMatch:
                        hitRead.State = GetAttributeValue(xmlDoc, "PlateState");
                        // The accept reason is turned into configured labels, which needs the
                        // proxy's system configuration; without it the reason is an empty string.
                        hitRead.AcceptReason = ExtractAcceptedReason(proxy, xmlDoc);
                        break;

                    case HitType.HotListHit:
                        // Street range names are written only onto reads that exist, so a hit with
                        // a single read ignores the other read's range attributes.
                        if (plateRead1 != null)
                        {
                            plateRead1.StreetFrom = GetAttributeValue(xmlDoc, "Read1FromStreetName");
                            plateRead1.StreetTo = GetAttributeValue(xmlDoc, "Read1ToStreetName");
                        }

                        if (plateRead2 != null)
                        {
                            plateRead2.StreetFrom = GetAttributeValue(xmlDoc, "Read2FromStreetName");
                            plateRead2.StreetTo = GetAttributeValue(xmlDoc, "Read2ToStreetName");
                        }

                        break;

                    case HitType.PermitEnforced:
                        hitRead.PermitId = GetAttributeValue(xmlDoc, "PermitId");
                        break;
                }

                // Set for every hit type once the XML is present.
                hitRead.MatchPlate = GetAttributeValue(xmlDoc, "MatchPlate");
                // The raw XML is kept on the hit alongside the values parsed from it.
                hitRead.AttributesXml = row.AttributesXml;
            }

            // PlatesRead lists the existing reads in order, first then second; for example, a hit
            // with only a second read gets a one-element array holding that read. With neither
            // read, PlatesRead keeps its default value.
            if (plateRead1 != null)
            {
                hitRead.PlatesRead = plateRead2 != null
                    ? new[] { plateRead1, plateRead2 }
                    : new[] { plateRead1 };
            }
            else if (plateRead2 != null)
            {
                hitRead.PlatesRead = new[] { plateRead2 };
            }

            return hitRead;
        }

        /// <summary>
        /// Builds the read data.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        public static PlateRead BuildReadData(AutoVuDataSet.ReadsRow row)
        {
            // A reads row holds a single read, so the mapping uses unprefixed columns; HitType is
            // left null and IsHit copies the row's flag. Columns read without an Is...Null check,
            // such as Plate, PlateState, LprCameraDeviceId, IsManualRead, TimestampUtc and
            // InventoryIndex, are used as they come from the row.
            var plateRead = new PlateRead
            {
                Id = row.ReadId,
                SourceId = row.IsUnitIdNull() ? Guid.Empty : row.UnitId,
                HitType = null,
                IsProtected = row.IsProtected,
                IsHit = row.IsHit,
                LotId = row.IsLotIdNull() ? Guid.Empty : row.LotId,
                Plate = new Plate(row.Plate) { State = row.PlateState },
                PatrollerId = row.IsPatrollerIdNull() ? Guid.Empty : row.PatrollerId,
                PermitCategoryId = row.IsPermitCategoryIdNull() ? Guid.Empty : row.PermitCategoryId,
                UserId = row.IsUserIdNull() ? Guid.Empty : row.UserId,
                UnitId = row.IsUnitIdNull() ? Guid.Empty : row.UnitId,
                DeviceId = row.LprCameraDeviceId,

                ManualRead = row.IsManualRead,
                EditedRead = !row.IsIsEditedReadNull() && row.IsEditedRead,
                Timestamp = row.TimestampUtc,

                ZoneId = (row.IsZoneIdNull() ? Guid.Empty : row.ZoneId),
                RuleId = (row.IsZoneIdNull() ? Guid.Empty : row.ZoneId),
                AttributesXml = (row.IsAttributesXmlNull() ? null : row.AttributesXml),
                InventoryIndex = row.InventoryIndex,

                LinkedReadId = row.IsLinkedReadIdNull()
                        ? Guid.Empty
                        : row.LinkedReadId
            };

            // Missing coordinates become 0.0 and a missing civic number 0; a present street is
            // reduced to its address text through Location.ExtractAddress, and a missing one
            // becomes an empty string.
            var location = new Location(row.IsXNull() ? 0.0 : row.X, row.IsYNull() ? 0.0 : row.Y)
            {
                CivicNumber = row.IsCivicNumberNull() ? 0 : row.CivicNumber,
                StreetName = row.IsStreetNull() ? string.Empty : Location.ExtractAddress(row.Street)
            };
            plateRead.Location = location;

            // Left at its default when the column is null; otherwise true gives Valid and false
            // gives Invalid.
            if (!row.IsHasValidWatermarkNull())
            {
                plateRead.Watermark = ConvertToWatermarkState(row.HasValidWatermark);
            }

            // Each image property is filled only when its column holds data, thumbnails into the
            // short names and full images into the Full names.
            if (!row.IsLprThumbnailImageNull())
            {
                plateRead.LprImage = ReportHelper.ExtractImage(row.LprThumbnailImage);
            }

            if (!row.IsLprImageNull())
            {
                plateRead.LprImageFull = ReportHelper.ExtractImage(row.LprImage);
            }

            if (!row.IsContextThumbnailImageNull())
            {
                plateRead.ContextImage = ReportHelper.ExtractImage(row.ContextThumbnailImage);
            }

            if (!row.IsContextImageNull())
            {
                plateRead.ContextImageFull = ReportHelper.ExtractImage(row.ContextImage);
            }

            if (!row.IsOverviewOrTireThumbnailImageNull())
            {
                plateRead.OverviewOrTireImage = ReportHelper.ExtractImage(row.OverviewOrTireThumbnailImage);
            }

            if (!row.IsOverviewOrTireImageNull())
            {
                plateRead.OverviewOrTireImageFull = ReportHelper.ExtractImage(row.OverviewOrTireImage);
            }

            if (!row.IsAttributesXmlNull())
            {
                plateRead.AttributesXml = row.AttributesXml;
            }

            return plateRead;
        }

        /// <summary>
        /// Extracts the accepted reason.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="xmlData">The XML data.</param>
        /// <returns></returns>
        public static string ExtractAcceptedReason(IDatastoreProxy proxy, XDocument xmlData)
        {
            // Labels are gathered in a builder and a comma with a space is added only before the
            // second and later labels, so the result has no leading separator.
            var strAcceptedReason = new StringBuilder();

            // Read the Accept reason status from the Hit and building the string to be shown
            var system = proxy?.EntityManager.SystemConfiguration;

            // Without a proxy or a system configuration the result is an empty string.
            if (system != null)
            {
                // For each configured group, the hit's XML value named by the group's attribute
                // key is split on commas, and each piece is compared with every reason's attribute
                // value in that group; each match appends that reason's label.
                foreach (AcceptReasonsGroupXml acceptReasonGroup in system.GetLicensePlateManagementSettings().AcceptReasonsSettings.AcceptReasonsGroups)
                {
                    var acceptReasonsGroup = GetAttributeValue(xmlData, acceptReasonGroup.AttributeKey).Split(',');
                    foreach (var acceptReasonGroupValue in acceptReasonsGroup)
                    {
                        foreach (var acceptReason in acceptReasonGroup.AcceptReasons)
                        {
                            // The comparison is ordinal and case-sensitive, and pieces are not
                            // trimmed, so a value written with a space after a comma does not
                            // match.
                            if (string.CompareOrdinal(acceptReasonGroupValue, acceptReason.AttributeValue) == 0)
                            {
                                if (strAcceptedReason.Length > 0)
                                    strAcceptedReason.Append(", ");

                                // For example, a group value "A,B" where reasons A and B carry
                                // labels X and Y yields "X, Y"; labels appear group by group, and
                                // within a group in the XML's order.
                                strAcceptedReason.Append(acceptReason.Label);
                            }
                        }
                    }
                }
            }

            return strAcceptedReason.ToString();
        }

        /// <summary>
        /// Extract the metadata values from the xml and populate the dictionary object accordingly
        /// </summary>
        /// <param name="xml">metadata in xml</param>
        /// <param name="proxy"></param>
        /// <returns>a dictionary containing metadata name and its value</returns>
        public static Dictionary<string, string> ExtractMetadataValues(string xml, IDatastoreProxy proxy)
        {
            // Null or empty input returns an empty dictionary, so callers always get a dictionary
            // back.
            var output = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(xml))
                return output;

            // The XML is parsed as a single root element and only its direct children are read;
            // malformed XML throws from Parse.
            var element = XElement.Parse(xml);
            foreach (var item in element.Elements())
            {
                // The name is taken from the "Name" attribute, then from lowercase "name"; a child
                // with neither, or with only empty values, is skipped.
                var nameAttribute = item.Attribute(XNameAttribute);
                if (nameAttribute == null || string.IsNullOrEmpty(nameAttribute.Value))
                {
                    nameAttribute = item.Attribute(XName.Get("name"));
                    if (nameAttribute == null || string.IsNullOrEmpty(nameAttribute.Value))
                    {
                        continue;
                    }
                }

                // The GUID attribute is optional and is used only to find the custom field when
                // the name itself is not a GUID.
                var guidAttribute = item.Attribute(XGuidAttribute);
                if (guidAttribute == null || string.IsNullOrEmpty(guidAttribute.Value))
                {
                    guidAttribute = item.Attribute(XName.Get("customFieldGuid"));
                }

                // Keys are the CLS-compliant form of the name prefixed with "MD_"; when two
                // children produce the same key, the first one is kept and later ones are ignored.
                var name = Field.ConvertToCLSCompliant(nameAttribute.Value);
                var key = "MD_" + name;

                if (!output.ContainsKey(key))
                {
                    ICustomField cf = null;
                    // A name that parses as a GUID is itself the custom field id; otherwise the
                    // GUID attribute is tried. With neither, or when no custom field is found, the
                    // raw element text is stored.
                    if (Guid.TryParse(nameAttribute.Value, out var _))
                    {
                        cf = CustomFieldHelper.GetCustomField(proxy, new Guid(nameAttribute.Value));
                    }
                    else if (guidAttribute != null && !string.IsNullOrEmpty(guidAttribute.Value))
                    {
                        cf = CustomFieldHelper.GetCustomField(proxy, new Guid(guidAttribute.Value));
                    }

                    if (cf != null)
                    {
                        // Only the two date types are converted; every other custom field type
                        // falls through to the raw text below.
                        switch (cf.ValueType)
                        {
                            case CustomFieldType.DateTimeUtc:
                                try
                                {
                                    // The element text is read as a tick count and turned into a
                                    // UTC DateTime, then formatted with the current culture's
                                    // general pattern; text that is not a number is stored
                                    // unchanged.
                                    var time = Convert.ToInt64(item.Value);
                                    output.Add(key, new DateTime(time, DateTimeKind.Utc).ToString(CultureInfo.CurrentCulture.DateTimeFormat));
                                }
                                catch (FormatException)
                                {
                                    output.Add(key, item.Value);
                                }
                                // continue skips the generic Add below, so each key is added
                                // exactly once.
                                continue;

                            case CustomFieldType.DateUtc:
                                try
                                {
                                    var time = Convert.ToInt64(item.Value);
                                    // Same tick conversion, but the short date pattern "d" keeps
                                    // only the date part.
                                    output.Add(key, new DateTime(time, DateTimeKind.Utc).ToString("d"));
                                }
                                catch (FormatException)
                                {
                                    output.Add(key, item.Value);
                                }
                                continue;
                        }

                        output.Add(key, item.Value);
                    }
                    else
                    {
                        output.Add(key, item.Value);
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Formats the data table.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public static void FormatDataTable(AutoVuDataSet.PatrollerPositionsDataTable dt)
        {
            // Position tables only need their columns renamed; no derived columns are added.
            var positionColumns = dt.GetColumnsEnumerator();

            foreach (var dcColumn in positionColumns)
            {
                RenameColumn(dt, dcColumn);
            }
        }

        /// <summary>
        /// Formats the data table.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="dt">The dt.</param>
        public static void FormatDataTable(IDatastoreProxy proxy, AutoVuDataSet.ReadsDataTable dt)
        {
            // Row objects are built and stored before any column is renamed or merged.
            AppendCustomColumns(dt);

            var readsColumns = dt.GetColumnsEnumerator();

            foreach (var dcColumn in readsColumns)
            {
                // Each column is renamed first, and each Merge method then checks the new name, so
                // a merge triggers only after its column's rename; for example ZoneId becomes the
                // rule GUID name, which MergeLprRule then resolves to names. A Merge that does not
                // match the column changes nothing.
                RenameColumn(dt, dcColumn);
                MergeCameraDeviceId(proxy, dt, dcColumn);
                MergeHit(dt, dcColumn);
                MergeLprRule(proxy, dt, dcColumn);
            }
        }

        /// <summary>
        /// Formats the data table.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="dt">The dt.</param>
        public static void FormatDataTable(IDatastoreProxy proxy, AutoVuDataSet.HitsDataTable dt)
        {
            // The hit objects, locations and addresses are added before the column loop runs.
            AppendCustomColumns(proxy, dt);

            var hitsColumns = dt.GetColumnsEnumerator();

            foreach (var dcColumn in hitsColumns)
            {
                RenameColumn(dt, dcColumn);
                // The hit id column, once renamed, marks every row as a plate hit event.
                MergeLprHitId(dt, dcColumn);
                MergeLprHitType(dt, dcColumn);
                // MergeLprAddress acts only on reads tables, so for hits it returns at once; the
                // hits address column comes from AppendCustomColumns instead.
                MergeLprAddress(dt, dcColumn);
            }
        }

        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns></returns>
        public static string GetAttributeValue(XDocument xmlData, string attributeName)
        {
            // Scans every element in document order and returns the text of the first whose
            // lowercase "name" attribute equals the given name, ignoring case; a null document or
            // no match gives an empty string.
            if (xmlData != null)
            {
                var descendants = xmlData.Descendants();
                foreach (var descendant in descendants)
                {
                    var attribute = descendant.Attribute("name");
                    if (attribute != null &&
                        string.Compare(attribute.Value, attributeName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Value concatenates all text inside the element, including the text of
                        // nested elements.
                        return descendant.Value;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the letter report paper size.
        /// </summary>
        /// <param name="orientation">The orientation.</param>
        /// <returns></returns>
        public static SizeF GetLetterReportPaperSize(LayoutOrientation orientation)
        {
            // Landscape swaps the portrait width and height, giving 1100 wide by 850 high.
            return orientation == LayoutOrientation.Portrait
                ? new SizeF(PortraitPageWidth, PortraitPageHeight)
                : new SizeF(PortraitPageHeight, PortraitPageWidth);
        }

        /// <summary>
        /// Merges the camera device id.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="dt">The dt.</param>
        /// <param name="dcColumn">The dc column.</param>
        /// <returns></returns>
        public static bool MergeCameraDeviceId(IDatastoreProxy proxy, DataTable dt, DataColumn dcColumn)
        {
            var hasMerged = false;

            // Acts only on the camera device column; it adds source GUID and name columns and
            // fills them for rows whose device id is a Guid that resolves to a device, leaving the
            // other rows DBNull in both.
            if (dcColumn.ColumnName == ReportsConstants.LprCameraDeviceId)
            {
                var dcSourceEntityGuid = ReportHelper.InsertColumn(dt, ReportsConstants.SourceEntityGuid, typeof(Guid));
                var dcSourceEntityName = ReportHelper.InsertColumn(dt, ReportsConstants.SourceEntityName, typeof(string));

                foreach (DataRow drRow in dt.Rows)
                {
                    var cameraDevideId = drRow[ReportsConstants.LprCameraDeviceId];

                    if (cameraDevideId is Guid)
                    {
                        var cameraDevideIdGuid = (Guid)cameraDevideId;
                        // One entity lookup per row; the proxy is dereferenced here without a null
                        // check.
                        var device = proxy.EntityManager.GetEntity<IBODevice>(cameraDevideIdGuid);

                        if (device != null)
                        {
                            drRow[dcSourceEntityGuid.Ordinal] = cameraDevideIdGuid;
                            drRow[dcSourceEntityName.Ordinal] = device.Name;
                        }
                    }
                }

                // True means the column matched, even when no row resolved to a device.
                hasMerged = true;
            }

            return hasMerged;
        }

        /// <summary>
        /// Merges the hit.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="dcColumn">The dc column.</param>
        /// <returns></returns>
        public static bool MergeHit(DataTable dt, DataColumn dcColumn)
        {
            // The event type is derived from the IsHit flag: true gives PlateHit, false gives
            // PlateRead, and EventID stores the same enum value as an int.
            if (dcColumn.ColumnName == ReportsConstants.IsHit)
            {
                var dcEventType = ReportHelper.InsertColumn(dt, ReportsConstants.EventType, typeof(EventType));
                var dcEventID = ReportHelper.InsertColumn(dt, ReportsConstants.EventID, typeof(int));

                foreach (DataRow drRow in dt.Rows)
                {
                    // Don't go any further if a column can't be cast into a bool
                    var isHit = drRow[ReportsConstants.IsHit];
                    // DBNull or any other non-bool value leaves both new cells empty for that row.
                    if (!(isHit is bool))
                    {
                        continue;
                    }

                    bool isHitValue = (bool)isHit;
                    var eventType = isHitValue ? EventType.PlateHit : EventType.PlateRead;

                    drRow[dcEventType.Ordinal] = eventType;
                    drRow[dcEventID.Ordinal] = (int)eventType;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Merges the lpr address.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="dcColumn">The dc column.</param>
        /// <returns></returns>
        public static bool MergeLprAddress(DataTable dt, DataColumn dcColumn)
        {
            // Only reads tables carry the street column, so any other table returns false without
            // changes.
            if (!(dt is AutoVuDataSet.ReadsDataTable dtReads))
            {
                return false;
            }

            // Matches by column object rather than by name, so it still works after RenameColumn
            // has renamed the street column.
            if (dcColumn == dtReads.StreetColumn)
            {
                var dcAddress = ReportHelper.InsertColumn(dt, ReportsConstants.Address, typeof(string));

                foreach (AutoVuDataSet.ReadsRow drRead in dtReads.Rows)
                {
                    // Rows with a blank or null street keep an empty address cell; for example
                    // civic number 12 adds "12 " before the extracted street, while 0 or null adds
                    // nothing.
                    if (!drRead.IsStreetNull() && !string.IsNullOrWhiteSpace(drRead.Street))
                    {
                        var civicNumber = !drRead.IsCivicNumberNull() && drRead.CivicNumber != 0
                                              ? $"{drRead.CivicNumber} "
                                              : string.Empty;

                        drRead[dcAddress.Ordinal] = civicNumber + Location.ExtractAddress(drRead.Street);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Merges the lpr address of a reads report run through that proxy (the address is built from the read's own
        /// street and civic number, so the proxy is not asked).
        /// </summary>
        public static bool MergeLprAddress(IDatastoreProxy proxy, DataTable dt, DataColumn dcColumn) => MergeLprAddress(dt, dcColumn);

        /// <summary>
        /// Merges the lpr hit id.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="dcColumn">The dc column.</param>
        /// <returns></returns>
        public static bool MergeLprHitId(DataTable dt, DataColumn dcColumn)
        {
            // Every row of a hits table is a hit, so all rows get PlateHit without reading any
            // cell.
            if (dcColumn.ColumnName == ReportsConstants.LprHitId)
            {
                var dcEventType = ReportHelper.InsertColumn(dt, ReportsConstants.EventType, typeof(EventType));
                var dcEventID = ReportHelper.InsertColumn(dt, ReportsConstants.EventID, typeof(int));

                foreach (DataRow drRow in dt.Rows)
                {
                    drRow[dcEventType.Ordinal] = EventType.PlateHit;
                    drRow[dcEventID.Ordinal] = (int)EventType.PlateHit;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Merges the lpr hit type.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="dcColumn">The dc column.</param>
        /// <returns></returns>
        public static bool MergeLprHitType(DataTable dt, DataColumn dcColumn)
        {
            // Turns the stored hit type number into its localized display name through the
            // resource id in the enumeration's attribute.
            if (dcColumn.ColumnName == ReportsConstants.LprHitType)
            {
                var dcHitTypeName = ReportHelper.InsertColumn(dt, ReportsConstants.LprHitTypeName, typeof(string));

                foreach (DataRow drRow in dt.Rows)
                {
                    var hitType = drRow[ReportsConstants.LprHitType];

                    // Only int cells are converted; a value whose enumeration attribute is missing
                    // leaves the name cell empty.
                    if (hitType is int)
                    {
                        var hitTypeEnumeration = ((Enumerations.HitType)hitType).GetEnumerationAttribute();

                        if (hitTypeEnumeration != null)
                        {
                            drRow[dcHitTypeName.Ordinal] = TLanguage.GetString(hitTypeEnumeration.ResourceId);
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Merges the lpr rule.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <param name="dt">The dt.</param>
        /// <param name="dcColumn">The dc column.</param>
        /// <returns></returns>
        public static bool MergeLprRule(IDatastoreProxy proxy, DataTable dt, DataColumn dcColumn)
        {
            // Resolves each row's rule GUID to the entity's name with one lookup per row; cells
            // that are not Guids, or GUIDs with no matching entity, leave the name cell empty.
            if (dcColumn.ColumnName == ReportsConstants.LprRuleGuid)
            {
                var dcLprRuleName = ReportHelper.InsertColumn(dt, ReportsConstants.LprRuleName, typeof(string));

                foreach (DataRow drRow in dt.Rows)
                {
                    // Reads the cell by ordinal, so the column's renamed name does not matter
                    // here.
                    var lprRuleGuid = drRow[dcColumn.Ordinal];

                    if (lprRuleGuid is Guid)
                    {
                        // The proxy is dereferenced here without a null check.
                        var lprRule = proxy.EntityManager.GetEntity<IBOEntity>((Guid)lprRuleGuid);

                        if (lprRule != null)
                        {
                            drRow[dcLprRuleName.Ordinal] = lprRule.Name;
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Optimizes the map with buffer.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <param name="mc">The mc.</param>
        /// <param name="coords">The coords.</param>
        /// <param name="bufferPixels">The buffer pixels.</param>
        public static void OptimizeMapWithBuffer(IPrintReportSupportsMap report, MapControl mc, List<Coordinate> coords, double bufferPixels = 0.0)
        {
            // The ready event is reset and subscribed before the first fit; that fit is not waited
            // on, and its resulting view area is measured below.
            report.ResetMapReadyEvent();
            report.SubscribeMapReadyEvent();

            mc.OptimizeMap(coords);

            // Marker height in pixels; divided by the map scale at the top latitude it gives the
            // distance passed to ConvertMetersToLatLng.
            const double mapMarkerHeight = 34.0;

            LatLngRectangle final = mc.ViewArea;

            // Bounding box of the points; coords must not be empty, since Max and Min throw on an
            // empty sequence.
            var maxLat = coords.Max(c => c.Latitude);
            var maxLon = coords.Max(c => c.Longitude);
            var minLat = coords.Min(c => c.Latitude);
            var minLon = coords.Min(c => c.Longitude);

            // Convert pixel to geo coord (meters)
            var latLngMapMarkerCoord = ConvertMetersToLatLng(mapMarkerHeight / mc.MapEngine.GetScale(maxLat));
            var latLngBufferCoord = ConvertMetersToLatLng(bufferPixels / mc.MapEngine.GetScale(maxLat));

            // When the points' top or left edge lies within one marker height of the view's
            // top-left corner, an extra point is added beyond that corner, offset outward by the
            // buffer, so the second fit leaves room there.
            if (Math.Abs(maxLat - final.TopLeft.Latitude) <= latLngMapMarkerCoord.Latitude ||
                Math.Abs(minLon - final.TopLeft.Longitude) <= latLngMapMarkerCoord.Longitude)
            {
                // With the default buffer of 0 the added point equals the box's top-left corner,
                // so the second fit gains no extra margin on that side.
                coords.Add(new Coordinate(
                               maxLat + latLngBufferCoord.Latitude,
                               minLon - latLngBufferCoord.Longitude));
            }

            // Mirrors the check above for the bottom-right corner, using the smallest latitude and
            // the largest longitude.
            if (Math.Abs(minLat - final.BottomRight.Latitude) <= latLngMapMarkerCoord.Latitude ||
                Math.Abs(maxLon - final.BottomRight.Longitude) <= latLngMapMarkerCoord.Longitude)
            {
                coords.Add(new Coordinate(
                               minLat - latLngBufferCoord.Latitude,
                               maxLon + latLngBufferCoord.Longitude));
            }

            // The event is reset again before the second fit so that only this fit's ready signal
            // ends the wait; the added points remain in the caller's list afterwards.
            report.ResetMapReadyEvent();
            mc.OptimizeMap(coords);
            report.WaitForMapReadyEvent(10000);

            report.UnsubscribeMapReadyEvent();
        }

        /// <summary>
        /// Renames the column.
        /// </summary>
        /// <param name="dtPositions">The dt positions.</param>
        /// <param name="dataColumn">The data column.</param>
        public static void RenameColumn(AutoVuDataSet.PatrollerPositionsDataTable dtPositions, DataColumn dataColumn)
        {
            // Known position columns get shared report names; any other column keeps its name.
            var colName = dataColumn.ColumnName;
            if (colName == dtPositions.PatrollerIdColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.PatrollerGuid;
            }
            else if (colName == dtPositions.TimestampUtcColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.EventTimestamp;
            }
            else if (colName == dtPositions.XColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.Longitude;
            }
            else if (colName == dtPositions.YColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.Latitude;
            }
        }

        /// <summary>
        /// Renames the column.
        /// </summary>
        /// <param name="dtReads">The dt reads.</param>
        /// <param name="dataColumn">The data column.</param>
        public static void RenameColumn(AutoVuDataSet.ReadsDataTable dtReads, DataColumn dataColumn)
        {
            // Known read columns get shared report names so reads and hits reports use the same
            // column names; unmatched columns keep theirs.
            var colName = dataColumn.ColumnName;
            if (colName == dtReads.ReadIdColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprReadId;
            }
            else if (colName == dtReads.PlateColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprPlate;
            }
            else if (colName == dtReads.PlateStateColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprPlateState;
            }
            else if (colName == dtReads.TimestampUtcColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.EventTimestamp;
            }
            else if (colName == dtReads.XColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.Longitude;
            }
            else if (colName == dtReads.YColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.Latitude;
            }
            else if (colName == dtReads.PatrollerIdColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.PatrollerGuid;
            }
            else if (colName == dtReads.UnitIdColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprUnitGuid;
            }
            else if (colName == dtReads.CivicNumberColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.CivicNumber;
            }
            else if (colName == dtReads.StreetColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.StreetName;
            }
            else if (colName == dtReads.UserIdColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.UserGuid;
            }
            else if (colName == dtReads.IsManualReadColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.IsManualEntry;
            }
            else if (colName == dtReads.ZoneIdColumn.ColumnName)
            {
                // The zone id is reported under the rule GUID name, so MergeLprRule later resolves
                // it to the zone entity's name.
                dataColumn.ColumnName = ReportsConstants.LprRuleGuid;
            }
            else if (colName == dtReads.LotIdColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LotId;
            }
            else if (colName == dtReads.ProtectionExpirationUtcColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.ProtectionExpiration;
            }
            else if (colName == dtReads.LprImageColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprPlateImage;
            }
            else if (colName == dtReads.ContextImageColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprContextImage;
            }
            else if (colName == dtReads.OverviewOrTireImageColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprTireImage;
            }
            else if (colName == dtReads.TimestampImportedColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprTimestampImported;
            }
            else if (colName == dtReads.TimestampUtcImportedColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprTimestampUtcImported;
            }
        }

        /// <summary>
        /// Renames the column.
        /// </summary>
        /// <param name="dtHits">The dt hits.</param>
        /// <param name="dataColumn">The data column.</param>
        public static void RenameColumn(AutoVuDataSet.HitsDataTable dtHits, DataColumn dataColumn)
        {
            // Mostly first-read hit columns get shared report names; second-read columns keep
            // their own names except the second timestamp.
            var colName = dataColumn.ColumnName;
            if (colName == dtHits.HitIdColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprHitId;
            }
            else if (colName == dtHits.HitTypeColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprHitType;
            }
            else if (colName == dtHits.TimestampUtcColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.EventTimestamp;
            }
            else if (colName == dtHits.LprRuleIdColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprRuleGuid;
            }
            else if (colName == dtHits.Read1PatrollerIdColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.PatrollerGuid;
            }
            else if (colName == dtHits.Read1UnitIdColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprUnitGuid;
            }
            else if (colName == dtHits.Read1UserIdColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.UserGuid;
            }
            else if (colName == dtHits.Read1PlateColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprPlate;
            }
            else if (colName == dtHits.Read1PlateStateColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprPlateState;
            }
            else if (colName == dtHits.RejectReasonColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprRejectReason;
            }
            else if (colName == dtHits.ProtectionExpirationUtcColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.ProtectionExpiration;
            }
            else if (colName == dtHits.Read1LprImageColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprPlateImage;
            }
            else if (colName == dtHits.Read1ContextImageColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprContextImage;
            }
            else if (colName == dtHits.Read1OverviewOrTireImageColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprTireImage;
            }
            else if (colName == dtHits.Read1LprCameraDeviceIdColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprCameraDeviceId;
            }
            else if (colName == dtHits.TimestampImportedColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprTimestampImported;
            }
            else if (colName == dtHits.TimestampUtcImportedColumn.ColumnName)
            {
                dataColumn.ColumnName = ReportsConstants.LprTimestampUtcImported;
            }
            else if (colName == dtHits.Read1TimestampUtcColumn.ColumnName)
            {
                // The two read timestamps have no report constant and take literal names, which
                // keeps them apart from the hit's own EventTimestamp.
                dataColumn.ColumnName = "LprRead1Timestamp";
            }
            else if (colName == dtHits.Read2TimestampUtcColumn.ColumnName)
            {
                dataColumn.ColumnName = "LprRead2Timestamp";
            }
        }

        /// <summary>
        /// Requires the reason.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <returns></returns>
        public static bool RequireReason(IDatastoreProxy proxy)
        {
            // False when the proxy or its system configuration is missing; otherwise the flag from
            // the report settings.
            var system = proxy?.EntityManager.SystemConfiguration;

            return system != null && system.GetLicensePlateManagementSettings().ReportSettings.RequireReason;
        }

        /// <summary>
        /// Retrieves the metadata fields according to the selected metadata mode.
        /// If no custom field exists for metadata in use, a normal fields will be created.
        /// </summary>
        public static List<IField> RetrieveMetadataFields(IDatastoreProxy proxy)
        {
            // Throws when proxy is null; builds a plain metadata field for every configured value,
            // with no custom field lookup and no type filter, and returns an empty list when
            // settings or values are missing.
            Guard.ArgumentNotNull(proxy, nameof(proxy));

            var result = new List<IField>();
            var systemEntity = proxy.EntityManager.SystemConfiguration;
            var settings = systemEntity?.GetLicensePlateManagementSettings();
            if (settings?.ReportSettings.MetadataValues != null)
            {
                foreach (var metadata in settings.ReportSettings.MetadataValues)
                {
                    var newField = new MetadataField(metadata);
                    result.Add(newField);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns fields only for metadata of the given type: an entry tied to an existing custom
        /// field becomes a field from ReportHelper.BuildMetadataField, an entry whose custom field
        /// is missing is skipped, and any other entry becomes a plain field, with the speed entry
        /// typed as VehicleSpeed.
        /// </summary>
        public static List<IField> RetrieveMetadataFields(IWorkspace workspace, MetadataType type)
        {
            Guard.ArgumentNotNull(workspace, nameof(workspace));
            Guard.ArgumentNotNull(workspace.Proxy, nameof(workspace.Proxy));

            var result = new List<IField>();
            var systemEntity = workspace.Proxy.EntityManager.SystemConfiguration;
            var settings = systemEntity?.GetLicensePlateManagementSettings();
            if (settings?.ReportSettings.MetadataValues != null)
            {
                foreach (var metadata in settings.ReportSettings.MetadataValues)
                {
                    var isCustomField = false;
                    // Guid.Empty means the entry is not tied to a custom field.
                    if (metadata.CustomFieldGuid != Guid.Empty)
                    {
                        var cf = systemEntity.GetCustomField(metadata.CustomFieldGuid);
                        if (cf == null)
                        {
                            // A missing custom field drops the entry entirely rather than falling
                            // back to a plain field.
                            continue;
                        }
                        if (metadata.Type == type)
                        {
                            result.Add(ReportHelper.BuildMetadataField(workspace, cf, metadata));
                            isCustomField = true;
                        }
                    }

                    // isCustomField stops an entry already added as a custom field from being
                    // added a second time as a plain field.
                    if (metadata.Type == type && !isCustomField)
                    {
                        if (metadata.FieldName == ReportsConstants.Speed)
                        {
                            // The speed entry is matched by field name and given display and print
                            // converters so its values render as text in both views.
                            var speedField = new MetadataField(metadata, typeof(VehicleSpeed))
                            {
                                DisplayValueConverter = new VehicleSpeedToStringConverter(),
                                PrintValueConverter = new VehicleSpeedToStringConverter()
                            };

                            result.Add(speedField);
                        }
                        else
                        {
                            var newField = new MetadataField(metadata);
                            result.Add(newField);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Retrieves the metadata fields.
        /// Returns the metadata and its custom field equivalent if there is one.
        /// </summary>
        public static List<IField> RetrieveMetadataFields(IWorkspace workspace)
        {
            // Works like the typed overload without a type filter: each entry yields either its
            // custom field version or a plain field, never both, and an entry whose custom field
            // is missing is dropped.
            Guard.ArgumentNotNull(workspace, nameof(workspace));
            Guard.ArgumentNotNull(workspace.Proxy, nameof(workspace.Proxy));

            var result = new List<IField>();
            var systemEntity = workspace.Proxy.EntityManager.SystemConfiguration;

            // A missing system configuration or missing settings returns an empty list.
            if (systemEntity != null)
            {
                var settings = systemEntity.GetLicensePlateManagementSettings()?.ReportSettings;
                if (settings?.MetadataValues != null)
                {
                    foreach (var metadata in settings.MetadataValues)
                    {
                        var isCustomField = false;
                        if (metadata.CustomFieldGuid != Guid.Empty)
                        {
                            var cf = systemEntity.GetCustomField(metadata.CustomFieldGuid);
                            if (cf == null)
                            {
                                continue;
                            }

                            result.Add(ReportHelper.BuildMetadataField(workspace, cf, metadata));
                            isCustomField = true;
                        }

                        if (!isCustomField)
                        {
                            var newField = new MetadataField(metadata);
                            result.Add(newField);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Synchronizes the images.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="dcFullImage">The dc full image.</param>
        /// <param name="dcThumbnailImage">The dc thumbnail image.</param>
        public static void SynchronizeImagesRows(DataTable dt, DataColumn dcFullImage, DataColumn dcThumbnailImage)
        {
            // A null column on either side makes this a no-op.
            if (dcFullImage == null || dcThumbnailImage == null)
            {
                return;
            }

            foreach (DataRow drRow in dt.Rows)
            {
                // Rows missing a full image get the thumbnail instead, so the full column is
                // filled wherever a thumbnail exists; existing full images are kept, and a row
                // with neither stays DBNull.
                if (drRow[dcFullImage] is DBNull)
                {
                    drRow[dcFullImage] = drRow[dcThumbnailImage];
                }
            }
        }

        /// <summary>
        /// Converts the meters to lat lng.
        /// </summary>
        /// <param name="meters">The meters.</param>
        /// <returns></returns>
        private static Coordinate ConvertMetersToLatLng(double meters)
        {
            /*
            This method will convert a value in meters to the distance in latitude degrees,
            and also the distance in longitude degrees.For either latitude or longitude the conversion scale factor varies with the degrees,
            but meters are constant.Latitude scale factor varies very little with the latitude degree,
            longitude scale factor varies a lot based on the longitude degree.
            Therefore, with any given meter, we will convert it to longitude and latitude Coordinate.
            */

            var lat = meters / 111111;
            var lon = (meters / 111111) * Math.Cos(0.017453292519943295 * lat);
            return new Coordinate(lat, lon);
        }

        /// <summary>
        /// Maps a nullable flag to three states: null gives NotPresent, true gives Valid and false
        /// gives Invalid. Both callers in this class check the column for null first, so from them
        /// the result is Valid or Invalid.
        /// </summary>
        private static WatermarkState ConvertToWatermarkState(bool? value)
        {
            if (!value.HasValue)
            {
                return WatermarkState.NotPresent;
            }

            return value.Value
                ? WatermarkState.Valid
                : WatermarkState.Invalid;
        }

        #endregion Methods
    }
}
