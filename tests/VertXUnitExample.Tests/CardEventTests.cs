using System;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.AccessControl.Interfaces.AccessResponses;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Xunit;

namespace VertXUnitExample.Tests
{
    /// <summary>Cards read at the unit's reader while the host is connected (a V1000, whose readers the driver makes from its reader interface boards).</summary>
    public class CardEventTests : IDisposable
    {
        private readonly UnitFixture m_unit = new UnitFixture("BoardType=V1000");

        public void Dispose() => m_unit.Dispose();

        [Fact]
        public async Task A_card_the_sync_sent_arrives_as_granted_at_the_reader_and_an_unknown_card_as_denied()
        {
            using (var host = await m_unit.SynchronizedHostGrantingAsync("26:0002C5B7"))
            {
                var reader = host.Extension.CurrentDescriptor.Readers.First().UniqueID;
                var access = await m_unit.PresentGrantedThenUnknownCardAsync<ExtensionEvent.AccessResponseReported>(host);
                // Both events come from the same reader, in the order the cards were presented.
                Assert.Equal(new[] { reader, reader }, access.Select(a => a.DeviceUniqueId));
                Assert.IsType<AccessGrantedResponse>(access[0].Event);
                Assert.IsType<AccessDeniedResponse>(access[1].Event);
            }
        }
    }
}
