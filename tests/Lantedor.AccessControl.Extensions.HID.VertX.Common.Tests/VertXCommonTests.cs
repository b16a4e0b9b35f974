/*
 * Covers two helpers of the VertX common library. One builds the per-board firmware map from a
 * directory listing. The other is the SuccessFailure result type's mapping and fallback.
 */
using System;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.DataTypes;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Xunit;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Tests
{
    public class VertXCommonTests
    {
        [Fact]
        public void Interface_firmware_is_located_only_for_boards_with_program_and_eeprom_files()
        {
            // V100 and V300 each have a program file and an EEPROM file, V300's two on one line
            // split by a space. V200 has only a program file, so it is left out of the map.
            var listing = "V100x.hex\nV100EE1.hex\nV200a.hex\nV300b.hex V300e2.hex\n";

            var found = BoardFirmwareLocation.BuildFirmwareLocationFromDirectoryListing(listing);

            Assert.Equal(new[] { BoardType.V100, BoardType.V300 }, System.Linq.Enumerable.ToArray(found.Keys));
            Assert.Equal("/mnt/flash/config/interfaces/V100x.hex", found[BoardType.V100].ProgramFile);
            Assert.Equal("/mnt/flash/config/interfaces/V100EE1.hex", found[BoardType.V100].EEPROMFile);
        }

        [Fact]
        public void Success_maps_its_value_and_failure_keeps_its_exception()
        {
            SuccessFailure<int, Exception> ok = new SuccessFailure<int, Exception>.Success(2);
            SuccessFailure<int, Exception> ko = new SuccessFailure<int, Exception>.Failure(new TimeoutException());

            Assert.Equal("4", ok.MapSuccess(v => (v * 2).ToString()).AsSuccess().Value);
            Assert.IsType<TimeoutException>(ko.MapSuccess(v => v.ToString()).AsFailure().Exception);
            // On a failure, the given fallback 7 is returned.
            Assert.Equal(7, ko.TryGetSuccessValue(7));
        }
    }
}
