/*
 * Round-trips installation data through InstallationRequestSerializer: a single pending request,
 * and a list of installation results. Each test wraps its file path in a ProgramDataFile scope and
 * calls MapperSetup.Ensure before building the serializer. It checks the empty case before
 * anything is written, and for the request again after the file is deleted.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Items;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using Xunit;

namespace TelroTo.Business.Model.Tests
{
    /// <summary>
    /// Tests in the xunit ProgramData collection never run in parallel with each other, which
    /// matters because they share files under the same ProgramData folder.
    /// </summary>
    [Collection("ProgramData")]
    public class InstallationRequestSerializerTests
    {
        private static InstallationRequestSerializer Create()
            => new InstallationRequestSerializer(new SerializationManager(), new SerializationManager(), new MappingHelper());

        /// <summary>
        /// One Patroller item at version 6.2.1 with hash ABC; every item field checked after
        /// reading back comes from here.
        /// </summary>
        private static GpackItems Items() => new GpackItems
        {
            Items = new List<GpackItem>
            {
                new PatrollerItem(7, Guid.Empty, GpackItemType.Patroller, "Patroller", "gpack") { Version = new Version(6, 2, 1), Hash = "ABC" }
            }
        };

        [Fact]
        public void A_pending_installation_request_is_written_and_read_back()
        {
            using (new ProgramDataFile(GlobalConstants.InstallationRequestFilePath))
            {
                MapperSetup.Ensure();
                var serializer = Create();
                Assert.Null(serializer.DeserializeInstallationRequest());

                // Auto-update is on and the tool version is 5.0, which reads back as the string
                // 5.0 because a two-part Version prints two parts.
                serializer.PersistInstallationRequest(serializer.CreateInstallationRequest(Items(), true, new Version(5, 0)));
                var loaded = serializer.DeserializeInstallationRequest();

                Assert.True(loaded.AutoUpdate);
                Assert.Equal("5.0", loaded.UpdateToolVersion);
                var item = Assert.IsType<PatrollerItem>(Assert.Single(loaded.Items.Items));
                Assert.Equal(new Version(6, 2, 1), item.Version);
                Assert.Equal("ABC", item.Hash);
                // Saved without a product id, the item gets the id of its kind.
                Assert.Equal(ProductIds.Patroller, item.ProductId);

                serializer.DeleteInstallationRequestFile();
                Assert.Null(serializer.DeserializeInstallationRequest());
            }
        }

        [Fact]
        public void Installation_results_are_a_list_that_is_empty_without_a_file()
        {
            using (new ProgramDataFile(GlobalConstants.InstallationResultsFilePath))
            {
                MapperSetup.Ensure();
                var serializer = Create();
                // With no results file the method still returns an object, and its list is empty,
                // not null.
                Assert.Empty(serializer.DeserializeInstallationResults().InstallationRequestsList);

                var results = new InstallationRequests();
                results.InstallationRequestsList.Add(serializer.CreateInstallationRequest(Items(), false));
                // A request with no items is kept as well, so the count read back is 2.
                results.InstallationRequestsList.Add(serializer.CreateInstallationRequest(new GpackItems(), false));
                serializer.PersistInstallationResults(results);

                Assert.Equal(2, serializer.DeserializeInstallationResults().InstallationRequestsList.Count);
            }
        }
    }
}
