// Example host of Lantedor.AccessControl.MobileCredential.Common: enrols one cardholder with a mobile credential on the
// HID Origo cloud service named on the command line (the stand-in stubs/HidOrigoCloud on this machine), then cleans up.
using System;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.MobileCredential.Common.HIDOrigo;
using Lantedor.AccessControl.MobileCredential.Common.Interfaces;

namespace HidOrigoClientExample
{
    /// <summary>
    /// Runs one cardholder's whole lifecycle in a fixed order. Each step reuses ids returned by
    /// earlier steps: the part number, the user, the invitation, the device, the credential and the
    /// photo.
    /// </summary>
    internal static class Program
    {
        // A 1x1 PNG, the cardholder's photo.
        private static readonly byte[] Photo = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        private static int Main(string[] args)
        {
            // The client secret is read from the environment rather than the command line, and a
            // null or empty value counts as missing.
            string secret = Environment.GetEnvironmentVariable("HID_ORIGO_CLIENT_SECRET");
            if (args.Length != 3 || string.IsNullOrEmpty(secret))
            {
                Console.Error.WriteLine("Usage: HID_ORIGO_CLIENT_SECRET=<secret> HidOrigoClientExample <service url> <customer id> <client id>");
                // Exit code 2 marks a usage error, kept apart from the 1 returned when the run
                // itself fails.
                return 2;
            }

            var configuration = new HidOrigoConfiguration
            {
                BaseUrl = args[0].TrimEnd('/') + "/credential-management",
                IdpUrl = args[0].TrimEnd('/') + "/idp",
                LegacyIdpUrl = args[0].TrimEnd('/') + "/idp",
                ContentType = "application/vnd.assaabloy.ma.credential-management-2.2+json",
                ApplicationId = "HidOrigoClientExample",
                ApplicationVersion = "1.0",
                ResourceType = "PACSUser",
            };

            // The provider takes the secret as a SecureString, so the string is copied into one
            // character by character.
            var clientSecret = new SecureString();
            foreach (char c in secret)
            {
                clientSecret.AppendChar(c);
            }
            // After MakeReadOnly, any further AppendChar on clientSecret throws.
            clientSecret.MakeReadOnly();

            try
            {
                // Per the usage line, args[1] is the customer id and args[2] is the client id. The
                // using block disposes the client whether Run succeeds or throws.
                using (IMobileCredentialClient client = HIDOrigoClientProvider.Create(configuration, args[1], args[2], clientSecret))
                {
                    // GetAwaiter().GetResult() blocks Main until Run ends. It rethrows the
                    // original exception rather than an AggregateException, so the catch below
                    // prints that exception's own message.
                    Run(client, CancellationToken.None).GetAwaiter().GetResult();
                }
                return 0;
            }
            catch (Exception ex)
            {
                // This catches every failure, including those from Create, authentication, or
                // First()/Single() on empty results, and reports only the message.
                Console.Error.WriteLine("Failed: " + ex.Message);
                return 1;
            }
            finally
            {
                // The finally disposes the SecureString on every path, after the client's using
                // block has already ended.
                clientSecret.Dispose();
            }
        }

        private static async Task Run(IMobileCredentialClient client, CancellationToken cancellationToken)
        {
            // Authentication is done first, before any other call on the client.
            await client.AuthenticateClient(cancellationToken);
            Console.WriteLine("Logged in.");

            // Licence usage is printed here and again before deletion, so the two lines show what
            // issuing and revoking changed.
            await PrintLicenceUsage(client, cancellationToken);

            // First() throws if the service lists no part numbers, which ends the run with exit
            // code 1.
            string partNumberId = (await client.GetAllPartNumbers(cancellationToken)).First();
            PartNumber partNumber = await client.GetPartNumberDetails(partNumberId, cancellationToken);
            Console.WriteLine("Part number {0}: {1} left, facility code {2}", partNumber.Name, partNumber.AvailableQuantity, partNumber.FacilityCode);

            // A new Guid each run keeps repeated runs from colliding. The same value is the key
            // passed to GetUsers below.
            Guid cardholder = Guid.NewGuid();
            // An invitation code is requested but the e-mail is not sent yet; the e-mail goes out
            // only at the explicit SendInvitation further down.
            MobileUser user = await client.CreateUser("Ada", "Lovelace", cardholder, "ada@example.org",
                createInvitationCode: true, assignCredential: true, sendInvitationEmail: false, partNumberName: partNumber.Name, cancelationToken: cancellationToken);
            // First() relies on the invitation that createInvitationCode asked for.
            MobileInvitation invitation = user.UserInvitations.First();
            Console.WriteLine("User {0} created for cardholder {1}; invitation {2} ({3}), code {4}",
                user.Id, cardholder, invitation.Id, invitation.Status, invitation.InvitationCode);

            var found = await client.GetUsers(cardholder.ToString(), cancellationToken);
            Console.WriteLine("Users of cardholder {0}: {1}", cardholder, string.Join(", ", found.Select(u => u.Id)));

            // The invitation is re-read after sending, so the printed status is the service's
            // current one, not the one from creation.
            await client.SendInvitation(invitation.Id, cancellationToken);
            invitation = await client.GetInvitation(invitation.Id, cancellationToken);
            Console.WriteLine("Invitation e-mail sent; invitation is {0}", invitation.Status);

            // First() throws if the user has no device yet.
            string deviceId = (await client.GetUserDevices(user.Id, cancellationToken)).First();
            MobileDevice device = await client.GetDevice(deviceId, cancellationToken);
            Console.WriteLine("Phone {0} ({1}) holds credential(s) {2}", device.Id, device.Status,
                string.Join(", ", device.Credentials.Select(c => c.Id + " " + c.Status)));

            MobileCredential credential = await client.IssueMobileId(device.Id, true, partNumber.Name, cancellationToken);
            Console.WriteLine("Issued mobile id {0}, card number {1} ({2})", credential.Id, credential.CardNumber, credential.Status);

            // The id returned by the post is needed for the approval. The user is then re-read so
            // Photos reflects it, and Single() throws unless there is exactly one photo.
            string photoId = await client.PostPhotoAsync(user.Id, Photo, cancellationToken);
            await client.PutApprovePhotoAsync(user.Id, photoId, cancellationToken);
            user = await client.GetUser(user.Id, cancellationToken);
            Console.WriteLine("Photo {0} is {1}", photoId, user.Photos.Single().Status);

            var active = await client.GetActiveMobileIds(50, partNumber.Id, cancellationToken);
            Console.WriteLine("Active mobile ids of {0}: {1}", partNumber.Name, string.Join(", ", active));

            // The credential is re-read after revoking so the printed status is the one after
            // revocation.
            await client.RevokeId(credential.Id, cancellationToken);
            credential = await client.GetMobileCredential(credential.Id, cancellationToken);
            Console.WriteLine("Mobile id {0} is {1}", credential.Id, credential.Status);

            await PrintLicenceUsage(client, cancellationToken);

            // Deletion comes last because every earlier step uses user.Id.
            await client.DeleteUser(user.Id, cancellationToken);
            Console.WriteLine("User {0} deleted.", user.Id);
        }

        /// <summary>
        /// License may be null; the null-conditional accesses then print empty fields instead of
        /// throwing.
        /// </summary>
        private static async Task PrintLicenceUsage(IMobileCredentialClient client, CancellationToken cancellationToken)
        {
            CustomerInfo customer = await client.GetCustomerInfo(cancellationToken);
            Console.WriteLine("Customer {0}: {1} user(s), {2} active, {3} pending invitation(s); licence {4}: {5} used, {6} left ({7})",
                customer.Id, customer.TotalUsers, customer.ActiveUsers, customer.PendingInvitations,
                customer.License?.PartNumber, customer.License?.ConsumedQuantity, customer.License?.AvailableQuantity, customer.License?.State);
        }
    }
}
