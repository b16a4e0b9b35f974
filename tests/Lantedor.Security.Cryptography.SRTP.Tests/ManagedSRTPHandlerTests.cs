using System.Reflection;
using System.Runtime.InteropServices;
using Lantedor.Security.Cryptography.SRTP;
using Xunit;

namespace Lantedor.Security.Cryptography.SRTP.Tests
{
    public class ManagedSRTPHandlerTests
    {
        // libsrtp's own view of whether it is up: srtp_init answers srtp_err_status_bad_param (2) when it is.
        [DllImport("libsrtp2.so.1")] private static extern int srtp_init();
        [DllImport("libsrtp2.so.1")] private static extern int srtp_shutdown();

        private static SrtpResultCode Initialize(ManagedSRTPHandler handler)
            => (SrtpResultCode)typeof(ManagedSRTPHandler)
                .GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(handler, null);

        [Fact]
        public void Created_handler_brings_up_libsrtp_and_dispose_shuts_it_down()
        {
            var handler = new ManagedSRTPHandler();
            Assert.Equal(2, srtp_init());

            handler.Dispose();
            handler.Dispose(); // the second Dispose finds no handler and does nothing
            Assert.Equal(0, srtp_init());
            srtp_shutdown();
        }

        [Fact]
        public void Initialize_maps_libsrtp_status_and_reports_ok_without_a_handler()
        {
            var handler = new ManagedSRTPHandler();
            Assert.Equal(SrtpResultCode.BadParam, Initialize(handler));

            handler.Dispose();
            Assert.Equal(SrtpResultCode.Ok, Initialize(handler));
        }
    }
}
