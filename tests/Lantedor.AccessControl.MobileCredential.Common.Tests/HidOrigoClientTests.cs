/*
 * Exercises the HID Origo mobile credential client end to end against CloudStandIn, served on a
 * loopback port and created anew for every test, which knows one customer, one client id and
 * secret and two licensed part numbers. Each test builds a client through Client(), whose URLs all
 * point at that server, authenticates it first, and then drives enrolment, licence reads, paging,
 * error mapping, token renewal or throttling. CloudStandIn's ExpireTokens and ThrottleNext let a
 * test force token expiry or a throttled answer. Its Log event reports each answered request in
 * order, so a test can check the timing as well as the results.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using HidOrigoCloud;
using Lantedor.AccessControl.MobileCredential.Common.HIDOrigo;
using Lantedor.AccessControl.MobileCredential.Common.Interfaces;
using Xunit;

namespace Lantedor.AccessControl.MobileCredential.Common.Tests
{
    public class HidOrigoClientTests : IDisposable
    {
        /// <summary>
        /// The customer id the server knows; the API paths the client calls carry it, as in
        /// /customer/1000.
        /// </summary>
        private const string Customer = "1000";
        /// <summary>
        /// The valid client id; its '-' matters, as the malformed-id test shows by dropping only
        /// that character.
        /// </summary>
        private const string ClientId = "ACME-o1client";
        private const string Secret = "s3cret";
        private static readonly CancellationToken None = CancellationToken.None;

        /// <summary>
        /// xUnit builds a new test class instance per test and calls Dispose after it, so users,
        /// tokens and licence counts never carry over from one test to the next.
        /// </summary>
        private readonly CloudStandIn m_cloud;

        public HidOrigoClientTests()
        {
            // Binding port 0 lets the OS pick a free loopback port; the listener is stopped at
            // once so CloudStandIn can bind that same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // MOBILE-ID has quantity 10 and no facility code, MOBILE-ID-SITE quantity 2 and
            // facility code 77; the licence test counts the second down to zero.
            m_cloud = new CloudStandIn(port, Customer, ClientId, Secret, new[]
            {
                Tuple.Create("MOBILE-ID", 10, (string)null),
                Tuple.Create("MOBILE-ID-SITE", 2, "77"),
            });
        }

        public void Dispose() => m_cloud.Dispose();

        /// <summary>
        /// Every argument defaults to the valid set-up, so a test overrides only the one it probes;
        /// null limit and window leave client-side request limiting unset.
        /// </summary>
        private IMobileCredentialClient Client(string clientId = ClientId, string secret = Secret, int? requestLimit = null, TimeSpan? requestWindow = null)
        {
            // Management and identity endpoints all resolve under the one server URL and differ
            // only by path; LegacyIdpUrl shares the /idp path.
            var configuration = new HidOrigoConfiguration
            {
                BaseUrl = m_cloud.Url + "/credential-management",
                IdpUrl = m_cloud.Url + "/idp",
                LegacyIdpUrl = m_cloud.Url + "/idp",
                ContentType = "application/vnd.assaabloy.ma.credential-management-2.2+json",
                ApplicationId = "tests",
                ApplicationVersion = "1.0",
                ResourceType = "PACSUser",
                RequestLimit = requestLimit,
                RequestWindow = requestWindow,
            };
            // HIDOrigoClientProvider.Create takes the secret as a SecureString, so the string is
            // copied into one a character at a time.
            var clientSecret = new SecureString();
            foreach (char c in secret)
            {
                clientSecret.AppendChar(c);
            }
            return HIDOrigoClientProvider.Create(configuration, Customer, clientId, clientSecret);
        }

        [Fact]
        public async Task Cardholder_is_enrolled_with_a_phone_credential_and_removed()
        {
            using (var client = Client())
            {
                await client.AuthenticateClient(None);
                var cardholder = Guid.NewGuid();

                // Creating the user with a part number gives one credential awaiting issue and one
                // pending invitation, both asserted below.
                var user = await client.CreateUser("Ada", "Lovelace", cardholder, "ada@example.org", true, true, false, "MOBILE-ID", None);
                Assert.Equal(new[] { "ada@example.org" }, user.Emails);
                Assert.Equal(HIDOrigoClientProvider.MobileCredentialStatus_ISSUE_INITIATED, user.UnregisteredCredentials.Single().Status);
                var invitation = user.UserInvitations.Single();
                Assert.Equal(HIDOrigoClientProvider.MobileInvitationStatus_PENDING, invitation.Status);
                // Searching by the cardholder Guid string finds the new user; the same search at
                // the end shows the user is gone.
                Assert.Equal(user.Id, (await client.GetUsers(cardholder.ToString(), None)).Single().Id);

                // Once the invitation is sent, the user has exactly one device, and its credential
                // reads ISSUED.
                await client.SendInvitation(invitation.Id, None);
                var device = await client.GetDevice((await client.GetUserDevices(user.Id, None)).Single(), None);
                Assert.Equal(HIDOrigoClientProvider.MobileCredentialStatus_ISSUED, device.Credentials.Single().Status);

                // A second Mobile ID on the same device makes two; that one is then revoked and
                // reads back REVOKED.
                var credential = await client.IssueMobileId(device.Id, true, "MOBILE-ID", None);
                Assert.Equal(2, (await client.GetMobileIdsByDevice(device.Id, None)).Count());
                await client.RevokeId(credential.Id, None);
                Assert.Equal(HIDOrigoClientProvider.MobileCredentialStatus_REVOKED, (await client.GetMobileCredential(credential.Id, None)).Status);

                // PostPhotoAsync returns the new photo's id, which approval takes; the user then
                // shows one photo with status APPROVED.
                string photo = await client.PostPhotoAsync(user.Id, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, None);
                await client.PutApprovePhotoAsync(user.Id, photo, None);
                Assert.Equal("APPROVED", (await client.GetUser(user.Id, None)).Photos.Single().Status);

                // After deletion the cardholder search comes back empty rather than failing.
                await client.DeleteUser(user.Id, None);
                Assert.Empty(await client.GetUsers(cardholder.ToString(), None));
            }
        }

        [Fact]
        public async Task Licence_usage_and_part_numbers_are_read()
        {
            using (var client = Client())
            {
                await client.AuthenticateClient(None);
                // The user takes one MOBILE-ID-SITE credential and the extra invitation takes the
                // second, so of quantity 2 none is left: AvailableQuantity 0 and
                // PendingInvitations 2.
                var user = await client.CreateUser("Ada", "Lovelace", Guid.NewGuid(), "ada@example.org", true, true, false, "MOBILE-ID-SITE", None);
                await client.CreateInvitation(user.Id, "MOBILE-ID-SITE", false, true, None);

                // TotalUsers is 1 because the server is new for each test and holds only this
                // test's user.
                var customer = await client.GetCustomerInfo(None);
                Assert.Equal(1, customer.TotalUsers);
                Assert.Equal(2, customer.PendingInvitations);
                Assert.Equal("MOBILE-ID", customer.License.PartNumber); // the first licence

                // Each part-number id is resolved to its details concurrently; the lookups below
                // pick entries by name, not by order.
                var details = await Task.WhenAll((await client.GetAllPartNumbers(None)).Select(id => client.GetPartNumberDetails(id, None)));
                var site = details.Single(p => p.Name == "MOBILE-ID-SITE");
                Assert.Equal(0, site.AvailableQuantity);
                Assert.Equal("77", site.FacilityCode);
                Assert.Equal("0", details.Single(p => p.Name == "MOBILE-ID").FacilityCode); // no code set: "0"

                // A third use of MOBILE-ID-SITE exceeds its quantity: the 400 answer surfaces as
                // HIDOrigoException carrying the status code and the response body.
                var refused = await Assert.ThrowsAsync<HIDOrigoException>(() => client.CreateInvitation(user.Id, "MOBILE-ID-SITE", false, true, None));
                Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
                Assert.Contains("no credentials left", refused.ErrorResponseBody);
            }
        }

        [Fact]
        public async Task All_mobile_ids_are_read_page_by_page()
        {
            using (var client = Client())
            {
                await client.AuthenticateClient(None);
                // Created without a part number, the user still has exactly one device, which
                // receives all five Mobile IDs.
                var user = await client.CreateUser("Ada", "Lovelace", Guid.NewGuid(), "ada@example.org", true, false, true, null, None);
                string device = (await client.GetUserDevices(user.Id, None)).Single();
                for (int i = 0; i < 5; i++)
                {
                    await client.IssueMobileId(device, true, "MOBILE-ID", None);
                }
                string partNumber = (await client.GetAllPartNumbers(None)).First();

                // With 2 as the page size, the five ids take three reads, 2 + 2 + 1; a distinct
                // count of five shows no page was dropped or read twice.
                var all = (await client.GetAllMobileIds(2, partNumber, None)).ToList();

                Assert.Equal(5, all.Select(c => c.Id).Distinct().Count());
                Assert.All(all, c => Assert.Equal("ISSUED", c.Status));
            }
        }

        [Fact]
        public async Task Wrong_credentials_and_a_malformed_client_id_are_refused()
        {
            // A wrong secret is refused with 401, surfaced as HIDOrigoException.
            using (var client = Client(secret: "wrong"))
            {
                var refused = await Assert.ThrowsAsync<HIDOrigoException>(() => client.AuthenticateClient(None));
                Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
            }
            // This id differs from ClientId only by its missing '-', and authentication fails with
            // FormatException instead of an HTTP status.
            using (var client = Client(clientId: "ACMEo1client"))
            {
                await Assert.ThrowsAsync<FormatException>(() => client.AuthenticateClient(None));
            }
        }

        [Fact]
        public async Task An_expired_token_is_renewed_once_and_the_request_goes_through()
        {
            using (var client = Client())
            {
                await client.AuthenticateClient(None);
                // Tokens issued so far stop being accepted, yet GetCustomerInfo still returns the
                // customer, so the client must get a new token and repeat the call.
                m_cloud.ExpireTokens();

                var customer = await client.GetCustomerInfo(None);

                Assert.Equal(Customer, customer.Id);
            }
        }

        [Fact]
        public async Task Unknown_invitation_reads_as_null_and_unknown_user_fails_with_not_found()
        {
            using (var client = Client())
            {
                await client.AuthenticateClient(None);
                // The two reads treat an unknown id differently: an invitation reads as null,
                // while a user throws with 404.
                Assert.Null(await client.GetInvitation("424242", None));
                var missing = await Assert.ThrowsAsync<HIDOrigoException>(() => client.GetUser("424242", None));
                Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
            }
        }

        [Fact]
        public async Task A_throttled_request_that_is_cancelled_ends_without_waiting_for_its_retry()
        {
            using (var client = Client())
            using (var cancellation = new CancellationTokenSource())
            {
                await client.AuthenticateClient(None);
                // The next API request gets the throttled 403 answer.
                m_cloud.ThrottleNext(1);
                var watch = Stopwatch.StartNew();
                // Cancelling at 1 s falls inside the retry wait; ending before 4 s shows the wait
                // observes the token instead of running out.
                cancellation.CancelAfter(TimeSpan.FromSeconds(1));

                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => client.GetCustomerInfo(cancellation.Token));

                // The retry would come 5 s after the 403.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(4), watch.Elapsed + " before the cancelled request ended");
            }
        }

        [Fact]
        public async Task Throttled_requests_and_requests_over_the_client_limit_wait_and_go_through()
        {
            // At most one request per 3-second window on the client side, on top of the server's
            // one throttled answer.
            using (var client = Client(requestLimit: 1, requestWindow: TimeSpan.FromSeconds(3)))
            {
                var watch = Stopwatch.StartNew();
                var answered = new System.Collections.Generic.List<Tuple<TimeSpan, string>>();
                // The handler and the reads below need not run on one thread, so the list is
                // locked; each entry pairs the elapsed time with the answered line.
                m_cloud.Log += line => { lock (answered) answered.Add(Tuple.Create(watch.Elapsed, line)); };
                // Authentication runs after the handler is attached, so its /token lines are
                // logged too, which is why they are filtered out below.
                await client.AuthenticateClient(None);
                m_cloud.ThrottleNext(1);

                await client.GetCustomerInfo(None);   // 403, retried after 5 s
                // 1 request in 3 seconds: the limiter's window may renew between two of the three requests (the retry
                // and these), not twice, so one of these is rejected by the client and retried after 5 s.
                await client.GetAllPartNumbers(None);
                await client.GetAllPartNumbers(None);

                var api = answered.Where(a => !a.Item2.Contains("/token")).ToList();
                // Each kept line is cut from /customer/ on, so the expected entries hold only path
                // and status.
                Assert.Equal(new[] { "/customer/1000 -> 403", "/customer/1000 -> 200", "/customer/1000/part-number -> 200", "/customer/1000/part-number -> 200" },
                    api.Select(a => a.Item2.Substring(a.Item2.IndexOf("/customer/"))));
                // The cloud answered a request before the client waited: one that waited arrives at least 5 s after it.
                var gaps = api.Skip(1).Select((a, i) => a.Item1 - api[i].Item1).ToList();
                // 4.9 s rather than 5 s leaves 0.1 s of slack for when the log lines are stamped.
                Assert.True(gaps[0] >= TimeSpan.FromSeconds(4.9), gaps[0] + " after the 403");
                // Only the larger of the last two gaps must span a wait, as either part-number
                // request may be the one the limiter held back.
                Assert.True(gaps.Skip(1).Max() >= TimeSpan.FromSeconds(4.9), string.Join(", ", gaps) + " between the requests");
            }
        }
    }
}
