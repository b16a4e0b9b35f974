using System;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Xunit;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Tests
{
    /// <summary>
    /// 023's unit answers, event lines and descriptors, read as the drivers read them.
    /// </summary>
    public class ResponseTests
    {
        [Fact]
        public void AnOutputKeepsItsNormallyOpenSettingWhenSavedAndCopied()
        {
            var output = new OutputDescriptor { NormallyOpen = false };

            Assert.False(new OutputDescriptor { XmlData = output.XmlData }.NormallyOpen);
            Assert.False(((OutputDescriptor)output.Clone()).NormallyOpen);
        }
    }
}
