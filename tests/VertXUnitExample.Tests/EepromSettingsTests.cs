using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using VertXUnitExample.Host;
using Xunit;

namespace VertXUnitExample.Tests
{
    /// <summary>The unit's EEPROM settings as the role saves them, through the example host and either driver, against the unit stand-in.</summary>
    public class EepromSettingsTests : IDisposable
    {
        private readonly UnitFixture m_unit = new UnitFixture();
        private readonly TextWriter m_console = Console.Error;
        private readonly StringWriter m_log = new StringWriter();

        public EepromSettingsTests()
        {
            // The drivers' traces, where a setting they failed to read shows.
            Console.SetError(TextWriter.Synchronized(m_log));
            // The fixture's unit is fresh from the factory: the host keeps no EEPROM cache of it from an earlier run.
            File.Delete(Path.Combine(VertXFileLocation.GetVertXEepromCachePath(true), VertXFileLocation.ConvertMacAddressToValidPathFormat("00:06:8E:01:02:03") + ".xml"));
        }

        public void Dispose()
        {
            Console.SetError(m_console);
            m_unit.Dispose();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task A_changed_eeprom_setting_is_written_to_the_unit_and_read_back(bool secure)
        {
            m_unit.Host.Secure = secure;
            using (var host = new ExtensionHost(m_unit.Host))
            {
                Assert.IsType<ExtensionConnectionResult.Connected>(await host.ConnectAsync(CancellationToken.None));
                host.EnrolUnit();

                // The address 022 gives the setting, a word above a byte's range.
                Assert.True(await host.ApplyEepromSettingAsync(0, EEPROMConstants.V2000EEPROM.Door1ExtendedGrantTime, 600));

                Assert.Equal(600, host.ReadEepromWord(0, EEPROMConstants.V2000EEPROM.Door1ExtendedGrantTime, 600, TimeSpan.FromSeconds(5)));
                Assert.Equal(new byte[] { 0x58, 0x02 }, new ArraySegment<byte>(m_unit.Unit.Eeprom(0), EEPROMConstants.V2000EEPROM.Door1ExtendedGrantTime, 2));
                await Task.Delay(500);
            }
            // The driver read the unit's settings (the host kept no cache of them), each of them without a failure.
            Assert.Contains("End Initialize EEPROM Cache Descriptor", m_log.ToString());
            Assert.DoesNotContain("Failed to Read", m_log.ToString());
        }
    }
}
