/*
 * Checks the media service of the shared device through MediaClient: it lists the profiles,
 * fetches one profile by token and builds stream URIs, and an unknown token must fail. The
 * expected values come from the two Profile lines of DeviceFixture's description, each of which
 * gives a token, a name, a video source, an encoding and a resolution.
 */
using System.Linq;
using System.ServiceModel;
using OnvifDevice;
using OnvifServicesLatest.Media;
using Xunit;

namespace OnvifServicesLatest.Tests
{
    public class MediaServiceTests : IClassFixture<DeviceFixture>
    {
        readonly DeviceFixture fixture;
        public MediaServiceTests(DeviceFixture fixture) { this.fixture = fixture; }

        MediaClient Client() => new MediaClient(DeviceFixture.Binding(), fixture.Address(DeviceStandIn.MediaPath));

        [Fact]
        public void GetProfiles_lists_the_profiles_with_their_configurations()
        {
            var client = Client();
            var profiles = client.GetProfiles(new GetProfilesRequest()).Profiles;
            client.Close();
            Assert.Equal(new[] { "main", "sub" }, profiles.Select(p => p.token));
            Assert.Equal("MainStream", profiles[0].Name);
            Assert.Equal("video0", profiles[0].VideoSourceConfiguration.SourceToken);
            Assert.Equal(VideoEncoding.H264, profiles[0].VideoEncoderConfiguration.Encoding);
            Assert.Equal(VideoEncoding.JPEG, profiles[1].VideoEncoderConfiguration.Encoding);
            Assert.Equal(1920, profiles[0].VideoEncoderConfiguration.Resolution.Width);
            Assert.Equal(360, profiles[1].VideoEncoderConfiguration.Resolution.Height);
            // UseCount is 2 because both profiles name the same video0 source, so the one source
            // configuration is shared by them.
            Assert.Equal(2, profiles[0].VideoSourceConfiguration.UseCount);
        }

        [Fact]
        public void GetProfile_gives_the_profile_of_the_token()
        {
            var client = Client();
            var profile = client.GetProfile(new GetProfileRequest(new GetProfile { ProfileToken = "sub" })).GetProfileResponse.Profile;
            client.Close();
            Assert.Equal("SubStream", profile.Name);
            Assert.Equal(640, profile.VideoEncoderConfiguration.Resolution.Width);
        }

        [Fact]
        public void GetStreamUri_gives_the_stream_of_the_profile()
        {
            var client = Client();
            var setup = new StreamSetup { Stream = StreamType.RTPUnicast, Transport = new Transport { Protocol = TransportProtocol.TCP } };
            var uri = client.GetStreamUri(new GetStreamUriRequest(new GetStreamUri { StreamSetup = setup, ProfileToken = "sub" }))
                .GetStreamUriResponse.MediaUri;
            client.Close();
            // The URI is built from RTSP port 8554 in the description, the profile token, and a
            // transport query for the TCP protocol chosen in the StreamSetup.
            Assert.Equal("rtsp://127.0.0.1:8554/sub?transport=tcp", uri.Uri);
            Assert.False(uri.InvalidAfterConnect);
            // PT0S is a zero-length ISO 8601 duration.
            Assert.Equal("PT0S", uri.Timeout);
        }

        [Fact]
        public void GetStreamUri_of_an_unknown_profile_is_a_fault()
        {
            var client = Client();
            // This test uses RTSP transport and the test above uses TCP; the token third is not in
            // the description, so the call must throw a FaultException whatever the transport.
            var setup = new StreamSetup { Stream = StreamType.RTPUnicast, Transport = new Transport { Protocol = TransportProtocol.RTSP } };
            var fault = Assert.ThrowsAny<FaultException>(
                () => client.GetStreamUri(new GetStreamUriRequest(new GetStreamUri { StreamSetup = setup, ProfileToken = "third" })));
            // Abort rather than Close, because the call has already faulted.
            client.Abort();
            // The fault message names the unknown token.
            Assert.Contains("third", fault.Message);
        }
    }
}
