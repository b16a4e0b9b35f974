using System.Collections.Generic;
using System.Linq;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Reporting.AutoVu.Enumerations;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Xunit;
using LpmEnums = Lantedor.LicensePlateManagement.Contracts.Enumerations;

namespace Lantedor.LicensePlateManagement.Reporting.Tests
{
    public class QueryTests
    {
        [Fact]
        public void AnEnhancedSearchsCriteriaBecomeTheQueryFilters()
        {
            // As a saved LPR report filter holds them (each criteria as JSON), read back and turned into query filters by its report.
            // (Saving them is left out: Mono's DependencyObject.Equals, which the JSON writer calls, is not implemented.)
            string Saved(System.Type criteria, string values) => $"{{\"DependencyObjectType\":{{\"SystemType\":\"{criteria.AssemblyQualifiedName}\"}},{values}}}";
            var byType = new EnhancedCriteria { Name = "D8D19EA3-05BE-4403-8E4A-EBBD257056B1", SerializedCriteria = Saved(typeof(EnumCriteria<HitType>), "\"Value\":[0,3]") };
            var byPlate = new EnhancedCriteria { Name = "84856A44-10FA-446C-9AFB-8E835A9B3579", SerializedCriteria = Saved(typeof(PlateCriteria), "\"Plate\":\"ABC1; XYZ2\",\"IsPartial\":true") };

            var type = Assert.IsType<HitReportQueryFilter>(Assert.Single(byType.ConvertToReportQueryFilters(null)));
            Assert.Equal(HitFilter.Type, type.Name);
            Assert.Equal(new[] { "Hotlist", "SharedPermit" }, ((IEnumerable<LpmEnums.HitType>)type.Value).Select(t => t.ToString()));
            var plates = Assert.IsType<ReadReportQueryFilter>(Assert.Single(byPlate.ConvertToReportQueryFilters(null)));
            Assert.Equal(ReadFilter.PlateList, plates.Name);
            Assert.Equal(new[] { "ABC1", "XYZ2" }, (IEnumerable<string>)plates.Value);
        }
    }
}
