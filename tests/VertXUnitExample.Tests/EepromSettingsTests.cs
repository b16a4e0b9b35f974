using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using VertXUnitExample.Host;
using Xunit;

namespace VertXUnitExample.Tests
{
    /// <summary>The unit's EEPROM settings as the role saves them, through the example host, against the unit stand-in.</summary>
    public class EepromSettingsTests : IDisposable
    {
        private readonly UnitFixture m_unit = new UnitFixture();

        public EepromSettingsTests()
        {
            // The fixture's unit is fresh from the factory: the host keeps no EEPROM cache of it from an earlier run.
            File.Delete(Path.Combine(VertXFileLocation.GetVertXEepromCachePath(true), VertXFileLocation.ConvertMacAddressToValidPathFormat("00:06:8E:01:02:03") + ".xml"));
        }

        public void Dispose() => m_unit.Dispose();

        [Fact]
        public async Task A_changed_eeprom_setting_is_written_to_the_unit_and_read_back()
        {
            using (var host = new ExtensionHost(m_unit.Host))
            {
                Assert.IsType<ExtensionConnectionResult.Connected>(await host.ConnectAsync(CancellationToken.None));
                host.EnrolUnit();

                Assert.True(await host.ApplyEepromSettingAsync(0, (ushort)AddressMapVertx.Door1NormalGrantTime, 50));

                Assert.Equal(50, host.ReadEepromWord(0, (ushort)AddressMapVertx.Door1NormalGrantTime, 50, TimeSpan.FromSeconds(5)));
                Assert.Equal(new byte[] { 50, 0 }, new ArraySegment<byte>(m_unit.Unit.Eeprom(0), (ushort)AddressMapVertx.Door1NormalGrantTime, 2));
                await Task.Delay(500);
            }
        }
    }
}
