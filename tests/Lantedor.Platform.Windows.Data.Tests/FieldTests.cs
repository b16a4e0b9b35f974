/*
 * Drives a FieldLayout subclass through save and reload and checks which columns it shows, then
 * checks Field's column-to-entity-type mapping, cloning and view privileges. ReportPage loads
 * layout data as a saved page would, writes it into plain or alarm-page data and applies that to a
 * new page; GetFields then matches the result against fresh Column objects.
 */
using System.ComponentModel;
using System.Linq;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Sentinel.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Layouts;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests.Reporting
{
    /// <summary>
    /// Report fields: the layout of a report page restores and writes back its columns (shown, order, widths, sorting).
    /// Field runs against the PresentationFramework stand-in. FieldCollection does not: its type initializer calls
    /// DependencyPropertyDescriptor.FromProperty, which Mono's WindowsBase leaves unimplemented, so neither it nor
    /// FieldLayout.InitializeFields (which fills one) runs here.
    /// </summary>
    public class FieldTests
    {
        /// <summary>
        /// Load always saves a descending sort on column C, so each reload can also check that
        /// sorting survives.
        /// </summary>
        private sealed class ReportPage : FieldLayout
        {
            public void Load(string[] visible, double[] widths, string[] secondary = null) => ApplySerializationData(new FieldLayoutSerializationData
            {
                VisibleFields = new VisibleFieldCollection(visible),
                ColumnWidths = new ColumnWidthsCollection(widths),
                VisibleSecondaryFields = new VisibleFieldCollection(secondary ?? new string[0]),
                SortDescriptions = new SortDescriptionCollection { new SortDescription("C", ListSortDirection.Descending) },
            });

            /// <summary>Writes the layout as a page (or an alarm page) saves it, and loads it in a new page.</summary>
            public ReportPage SaveAndReload(bool alarmPage, out string[] visible)
            {
                // Alarm pages fill AlarmPageData, whose surrogate attribute ties it to AlarmPage;
                // the second test shows this writes the secondary columns as the visible ones.
                FieldLayoutSerializationData data = alarmPage ? new AlarmPageData() : new FieldLayoutSerializationData();
                FillSerializationData(data);
                // The visible names are captured after filling and before the new page reads the
                // data, so a test sees exactly what was written.
                visible = data.VisibleFields.ToArray();
                var page = new ReportPage();
                page.ApplySerializationData(data);
                return page;
            }

            [SerializationServiceSurrogate(typeof(AlarmPage))]
            private sealed class AlarmPageData : FieldLayoutSerializationData
            {
            }
        }

        private abstract class AlarmPage : IAlarmPage
        {
        }

        /// <summary>
        /// Every column starts visible and 50 wide; the members the tests never read throw.
        /// </summary>
        private sealed class Column : IField
        {
            public Column(string name) { Name = name; IsVisible = true; Width = 50; }
            public string Name { get; }
            public bool IsVisible { get; set; }
            public double Width { get; set; }
            public System.Type Type => throw new System.NotImplementedException();
            public bool IsDisplayable => throw new System.NotImplementedException();
            public FieldSecurity Security => throw new System.NotImplementedException();
            public string Title => throw new System.NotImplementedException();
            public string SortFieldName => throw new System.NotImplementedException();
            public object Clone() => throw new System.NotSupportedException();
            public bool IsPrintable => throw new System.NotSupportedException();
        }

        private static Column[] Columns() => new[] { new Column("A"), new Column("B"), new Column("C"), new Column("D") };

        [Fact]
        public void APageRestoresItsSavedColumnsAndWritesThemBack()
        {
            var saved = new ReportPage();
            // Of the four saved names, null and the unknown Gone are dropped, so C and A remain
            // and take the widths 120 and 80 in that order.
            saved.Load(new[] { "C", null, "A", "Gone" }, new[] { 120.0, 80.0 });
            var page = saved.SaveAndReload(false, out _);
            var columns = Columns();

            var shown = page.GetFields(columns).ToList();

            Assert.Equal(new[] { "C", "A" }, shown.Select(c => c.Name));
            Assert.Equal(new[] { 120.0, 80.0 }, shown.Select(c => c.Width));
            // B and D, absent from the saved list, are switched off on the Column objects
            // themselves.
            Assert.Equal(new[] { true, false, true, false }, columns.Select(c => c.IsVisible));
            Assert.Equal(new SortDescription("C", ListSortDirection.Descending), page.SortDescriptions.Single());
        }

        [Fact]
        public void AnAlarmPageWritesItsSecondaryColumnsAsItsPrimaryOnes()
        {
            var page = new ReportPage();
            page.Load(new[] { "A" }, new[] { 10.0 }, new[] { "B", "D" });

            var columns = Columns();
            // Saving as an alarm page writes the secondary names B and D as the visible ones; they
            // come back at the default width 50, not the 10 saved for A.
            var shown = page.SaveAndReload(true, out var visible).GetFields(columns).ToList();

            Assert.Equal(new[] { "B", "D" }, visible);
            Assert.Equal(new[] { 50.0, 50.0 }, shown.Select(c => c.Width));
        }

        [Fact]
        public void AReportsEntityColumnNamesItsEntityTypeAndBack()
        {
            Assert.Equal(EntityType.Cardholder, Field.GetEntityTypeFromField(Field.GetFieldFromEntityType(EntityType.Cardholder)));
            Assert.Equal("AccessPointGroupGuid", Field.GetFieldFromEntityType(EntityType.Area)); // group-like types share one column
            // A column name with a trailing number still maps to its entity type.
            Assert.Equal(EntityType.Credential, Field.GetEntityTypeFromField("CredentialGuid2"));
            // Going from Sequence to a column name and back gives Unknown, not Sequence.
            Assert.Equal(EntityType.Unknown, Field.GetEntityTypeFromField(Field.GetFieldFromEntityType(EntityType.Sequence)));
            // Door has no column name and gets null.
            Assert.Null(Field.GetFieldFromEntityType(EntityType.Door));
        }

        [Fact]
        public void AClonedColumnKeepsItsTypeSortingAndApplicationTypes()
        {
            var field = new Field("Name", typeof(string), true) { IsSortable = false, PrintedType = typeof(int) };
            // Removing SecurityDesk makes the set differ from a new field's, so the equality below
            // checks that the change itself was copied.
            field.SupportedApplicationTypes.Remove(ApplicationType.SecurityDesk);

            var clone = (Field)field.Clone();

            Assert.Equal(typeof(string), clone.Type);
            Assert.False(clone.IsSortable);
            Assert.Equal(typeof(int), clone.PrintedType);
            Assert.Equal(field.SupportedApplicationTypes, clone.SupportedApplicationTypes);
        }

        [Fact]
        public void TheCredentialCodeColumnIsShownOnlyToAUserGrantedAdvancedCredentialInformation()
        {
            var proxy = Fake<IDatastoreProxy>.Of();
            // This user answers IsGranted true only for ViewAdvancedCredentialInformation; the
            // bare Fake in the next check answers false for every privilege, because its null bool
            // becomes false.
            var granted = Fake<IBOUser>.Of((n, a) => n == "IsGranted" ? (object)((Privilege)a[0] == Privilege.ViewAdvancedCredentialInformation) : null);
            var code = new Field("CredentialCode", typeof(string), true);

            Assert.True(Field.VerifyPrivilegesToView(proxy, granted, code));
            Assert.False(Field.VerifyPrivilegesToView(proxy, Fake<IBOUser>.Of(), code));
            // Without a proxy, the code column is refused even for the granted user.
            Assert.False(Field.VerifyPrivilegesToView(null, granted, code));
            // An ordinary column such as Name is shown with no user at all.
            Assert.True(Field.VerifyPrivilegesToView(proxy, null, new Field("Name", typeof(string), true)));
            Assert.False(new Field("Picture", typeof(byte[]), false) { IsVisible = true }.IsVisible); // not displayable: never shown
        }
    }
}
