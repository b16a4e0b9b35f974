/*
 * Checks report-field converters the way a grid column calls them: with a DataRowView from a
 * one-row table built by Row, plus direct ConvertForPrinting calls. It covers boolean text, UTC
 * time shown in the user's or the device's zone, printed enums, distance text, and privilege
 * checks against the workspace's user.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows;
using Lantedor.Platform.Windows.Data.Tests.Reporting;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Workspace;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    using Distance = Lantedor.Synergis.Windows.Data.Converters.Distance;
    using DistanceUnit = Lantedor.Synergis.Windows.Data.Converters.DistanceUnit;

    /// <summary>The converters of report fields, called as a grid column binds them (to the row's DataRowView).</summary>
    public class ConverterTests
    {
        /// <summary>
        /// Creates one typed column per cell, fills a single row, and returns the first row of the
        /// table's default view, the object a bound grid cell hands the converter.
        /// </summary>
        private static DataRowView Row(params (string Column, Type Type, object Value)[] cells)
        {
            var table = new DataTable();
            foreach (var cell in cells)
                table.Columns.Add(cell.Column, cell.Type);
            var row = table.NewRow();
            foreach (var cell in cells)
                row[cell.Column] = cell.Value;
            table.Rows.Add(row);
            return table.DefaultView[0];
        }

        [Fact]
        public void AGridColumnShowsItsBooleanCellAsText()
        {
            var converter = new BooleanToTextConverter("Active");
            // String cells get a string column and all others an object column, so the converter
            // receives the raw value.
            string Show(object cell) => (string)converter.Convert(Row(("Active", cell is string ? typeof(string) : typeof(object), cell)), typeof(string), null, CultureInfo.InvariantCulture);

            Assert.Equal("1739", Show(true));           // "True"
            Assert.Equal("1740", Show(DBNull.Value));   // a database null counts as false
            // The text "1" gives the same result as true.
            Assert.Equal("1739", Show("1"));
            Assert.Equal(string.Empty, Show("yes"));    // only "0" and "1" are read as text
            // A row without an Active column gives an empty string.
            Assert.Equal(string.Empty, converter.Convert(Row(("Other", typeof(bool), true)), typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void UtcTimeIsShownInTheDevicesZoneWhenTheRowNamesOne()
        {
            // A time zone service is registered that answers with a zone at UTC minus 5 hours and
            // reports both device time zones and zone display as on.
            var workspace = new HostWorkspace(ApplicationType.SecurityDesk, Fake<Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy>.Of());
            // The expected EST suffix below matches the initials of this zone's standard name.
            var user = TimeZoneInfo.CreateCustomTimeZone("User", TimeSpan.FromHours(-5), "User", "Eastern Standard Time");
            workspace.Services.Register(Fake<ITimeZoneService>.Of((n, a) => n == "get_TimeZone" ? user : n == "get_UseDeviceTimezones" || n == "get_IsTimeZoneDisplayed" ? (object)true : null));
            var converter = new UtcTimeToStringConverter(workspace, "Time") { StringFormat = "yyyy-MM-dd HH:mm" };
            var utc = new DateTime(2020, 1, 2, 3, 4, 0, DateTimeKind.Utc);
            // Device zone at UTC plus 9 hours; the expected TST suffix matches the initials of its
            // standard name.
            var tokyo = TimeZoneInfo.CreateCustomTimeZone("Device", TimeSpan.FromHours(9), "Device", "Tokyo Standard Time");

            // With no source zone in the row, the user zone applies: 03:04 UTC minus 5 hours is
            // 22:04 on the previous day.
            Assert.Equal("2020-01-01 22:04 EST", converter.Convert(Row(("Time", typeof(DateTime), utc)), typeof(string), null, CultureInfo.InvariantCulture));
            // The row's SourceTimeZone wins over the user zone: 03:04 UTC plus 9 hours is 12:04 on
            // the same day.
            Assert.Equal("2020-01-02 12:04 TST", converter.Convert(Row(("Time", typeof(DateTime), utc), ("SourceTimeZone", typeof(object), tokyo)), typeof(string), null, CultureInfo.InvariantCulture));
            // A database null converts to null, not to text.
            Assert.Null(converter.Convert(Row(("Time", typeof(object), DBNull.Value)), typeof(string), null, CultureInfo.InvariantCulture));
            // DateTime.MinValue prints as an empty string.
            Assert.Equal(string.Empty, converter.ConvertForPrinting(DateTime.MinValue, null, null));
        }

        [Fact]
        public void APrintedEnumCellIsItsMembersText()
        {
            // The printed text of an enum value is its member name.
            Assert.Equal("Monday", new Converters.EnumToTextFieldConverter().ConvertForPrinting(DayOfWeek.Monday, null, null));
        }

        [Fact]
        public void ADistanceIsItsValueAndItsUnitsNameOrNothingForAnotherValue()
        {
            var converter = new DistanceConverter { UseAbbreviation = false };

            // The result is the value, a space, and the unit's text.
            Assert.Equal("3 12284", converter.Convert(new Distance(3, DistanceUnit.Feet), typeof(string), null, CultureInfo.InvariantCulture));
            // The static overload prints "?" for an undefined unit instead of throwing.
            Assert.Equal("3 ?", DistanceConverter.Convert(new Distance(3, (DistanceUnit)99), true));
            // A value that is not a Distance gives DependencyProperty.UnsetValue, which WPF
            // bindings read as no converted value.
            Assert.Same(DependencyProperty.UnsetValue, converter.Convert(3.0, typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void APrivilegeConverterAnswersForTheWorkspacesUserTheParameterBeforeTheBoundValue()
        {
            var workspace = new HostWorkspace(ApplicationType.SecurityDesk, Fake<Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy>.Of());
            workspace.Privileges.Grant(Privilege.RunConfigTool);
            var converter = new HasPrivilegeToBooleanConverter();

            // Before Initialize there is no workspace to ask, so even a granted privilege gives
            // false.
            Assert.Equal(false, converter.Convert(Privilege.RunConfigTool, typeof(bool), null, CultureInfo.InvariantCulture)); // no workspace yet
            converter.Initialize(workspace);
            // With a null bound value, the string parameter is parsed by name and checked.
            Assert.Equal(true, converter.Convert(null, typeof(bool), "RunConfigTool", CultureInfo.InvariantCulture));
            // The parameter takes precedence: ActivityTrailsReport is not granted, so the result
            // is false even though the bound value is granted.
            Assert.Equal(false, converter.Convert(Privilege.RunConfigTool, typeof(bool), Privilege.ActivityTrailsReport, CultureInfo.InvariantCulture));
            // A name that matches no privilege gives false, not an exception.
            Assert.Equal(false, converter.Convert("NoSuchPrivilege", typeof(bool), null, CultureInfo.InvariantCulture));
        }
    }
}
