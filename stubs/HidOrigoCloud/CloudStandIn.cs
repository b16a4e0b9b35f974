// Stand-in for the HID Origo mobile-credential cloud service that Lantedor.AccessControl.MobileCredential.Common talks
// to: the identity provider (OAuth2 client credentials, both the customer and the legacy token URL) and the
// credential-management REST API under .../customer/{customerId}/ (users, invitations, credential containers (phones),
// credentials, part numbers, customer and licence usage, callback registrations, photos). It listens on 127.0.0.1,
// keeps everything in memory and answers from what it was given and what it was sent.
// A phone is not here: sending an invitation e-mail stands for the invited phone redeeming the invitation, which makes
// the invitation ACKNOWLEDGED and gives the user an ACTIVE credential container holding its pending credentials.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace HidOrigoCloud
{
    public sealed class CloudStandIn : IDisposable
    {
        private const string JsonContentType = "application/vnd.assaabloy.ma.credential-management-2.2+json";
        private const string ListSchema = "urn:ietf:params:scim:api:messages:2.0:ListResponse";
        private const string UserSchema = "urn:ietf:params:scim:schemas:core:2.0:User";
        private const string UserActionSchema = "urn:hid:scim:api:ma:2.2:UserAction";
        private const string InvitationKey = "urn:hid:scim:api:ma:2.2:UserInvitation";
        private const string ContainerKey = "urn:hid:scim:api:ma:2.2:CredentialContainer";
        private const string CredentialKey = "urn:hid:scim:api:ma:2.2:Credential";
        private const string PartNumberKey = "urn:hid:scim:api:ma:2.2:PartNumber";
        private const string LicenseKey = "urn:hid:scim:api:ma:2.2:LicenseInfo";
        private const string PhotoKey = "urn:hid:scim:api:ma:2.2:User:Photo";
        private const string CallbackKey = "urn:hid:scim:api:ma:2.2:CallbackRegistration";

        private readonly HttpListener m_listener = new HttpListener();
        private readonly object m_lock = new object();
        private readonly string m_customerId;
        private readonly string m_clientId;
        private readonly string m_clientSecret;
        private readonly DateTime m_started = DateTime.UtcNow;

        private readonly HashSet<string> m_tokens = new HashSet<string>();
        private readonly Dictionary<string, User> m_users = new Dictionary<string, User>();
        private readonly Dictionary<string, Invitation> m_invitations = new Dictionary<string, Invitation>();
        private readonly Dictionary<string, Device> m_devices = new Dictionary<string, Device>();
        private readonly Dictionary<string, Credential> m_credentials = new Dictionary<string, Credential>();
        private readonly Dictionary<string, PartNumber> m_partNumbers = new Dictionary<string, PartNumber>();
        private readonly Dictionary<string, string> m_callbacks = new Dictionary<string, string>();
        private int m_nextId = 1000;
        private long m_nextCardNumber = 1;
        private int m_throttled;

        private sealed class User
        {
            public string Id, ExternalId, FamilyName, GivenName, Email, Status = "ACTIVE";
            public readonly List<Photo> Photos = new List<Photo>();
        }

        private sealed class Photo
        {
            public string Id, Status;
            public byte[] Png;
        }

        private sealed class Invitation
        {
            public string Id, UserId, Code, Status = "PENDING";
            public DateTime Created, Expires;
        }

        private sealed class Device
        {
            public string Id, UserId, Status = "ACTIVE";
        }

        private sealed class Credential
        {
            public string Id, UserId, DeviceId, PartNumberId, Status;
            public long CardNumber;
        }

        private sealed class PartNumber
        {
            public string Id, Name, FacilityCode;
            public int Available, Consumed;
        }

        /// <param name="partNumbers">The customer's part numbers: SKU name, credentials it may still issue, facility code (or null).</param>
        public CloudStandIn(int port, string customerId, string clientId, string clientSecret, IEnumerable<Tuple<string, int, string>> partNumbers)
        {
            m_customerId = customerId;
            m_clientId = clientId;
            m_clientSecret = clientSecret;
            foreach (var partNumber in partNumbers)
            {
                string id = NextId();
                m_partNumbers[id] = new PartNumber { Id = id, Name = partNumber.Item1, Available = partNumber.Item2, FacilityCode = partNumber.Item3 };
            }

            Url = "http://127.0.0.1:" + port;
            m_listener.Prefixes.Add(Url + "/");
            m_listener.Start();
            Task.Run(Serve);
        }

        /// <summary>The service's address; every path prefix before /authn, /authentication or /customer is accepted.</summary>
        public string Url { get; }

        /// <summary>Told of each request answered.</summary>
        public event Action<string> Log;

        /// <summary>API requests answered so far (token requests not counted).</summary>
        public int ApiRequests { get; private set; }

        /// <summary>Tokens handed out so far stop being accepted, as when they expire: the next API request gets 401.</summary>
        public void ExpireTokens()
        {
            lock (m_lock)
            {
                m_tokens.Clear();
            }
        }

        /// <summary>The next <paramref name="count"/> API requests are answered 403, as the service throttles.</summary>
        public void ThrottleNext(int count)
        {
            lock (m_lock)
            {
                m_throttled = count;
            }
        }

        private async Task Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string body;
            byte[] raw;
            using (var buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                raw = buffer.ToArray();
                body = Encoding.UTF8.GetString(raw);
            }

            int status;
            JToken answer;
            try
            {
                lock (m_lock)
                {
                    (status, answer) = Route(request, body, raw);
                }
            }
            catch (Exception ex)
            {
                (status, answer) = Error(400, ex.Message);
            }

            Log?.Invoke($"{request.HttpMethod} {request.Url.PathAndQuery} -> {status}");
            context.Response.StatusCode = status;
            if (answer != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString());
                // Every body, the token answer included, carries the credential-management media
                // type, whereas an OAuth2 token endpoint answers with application/json.
                context.Response.ContentType = JsonContentType;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }

        private (int, JToken) Route(HttpListenerRequest request, string body, byte[] raw)
        {
            string path = request.Url.AbsolutePath.TrimEnd('/');
            string method = request.HttpMethod;

            Match token = Regex.Match(path, "/authentication/customer/([^/]+)/token$");
            if (method == "POST" && (token.Success || path.EndsWith("/authn/token", StringComparison.Ordinal)))
            {
                return Token(token.Success ? token.Groups[1].Value : m_customerId, body);
            }

            Match api = Regex.Match(path, "/customer/([^/]+)(/.*)?$");
            if (!api.Success)
            {
                return Error(404, "No such resource");
            }
            ApiRequests++;

            string authorization = request.Headers["Authorization"] ?? string.Empty;
            if (!authorization.StartsWith("Bearer ", StringComparison.Ordinal) || !m_tokens.Contains(authorization.Substring(7)))
            {
                return Error(401, "Unauthorized");
            }
            if (m_throttled > 0)
            {
                m_throttled--;
                return Error(403, "Too many requests");
            }
            if (api.Groups[1].Value != m_customerId)
            {
                return Error(403, "Access denied to customer " + api.Groups[1].Value);
            }

            string[] s = api.Groups[2].Value.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            JObject json = body.Length > 0 && body.TrimStart().StartsWith("{") ? JObject.Parse(body) : new JObject();
            string route = method + " " + string.Join("/", s.Select((segment, i) => IsId(s, i) ? "{}" : segment));

            switch (route)
            {
                case "GET ": return (200, Customer());
                case "GET users": return (200, List("PACSUser", m_users.Keys.Select(id => "users/" + id)));
                case "POST users": return CreateUser(json);
                case "POST users/.search": return (200, List("PACSUser", SearchUsers(json)));
                case "GET users/{}": return Find(m_users, s[1], user => (200, UserJson(user)));
                case "DELETE users/{}": return Find(m_users, s[1], DeleteUser);
                case "POST users/{}/invitation": return Find(m_users, s[1], user => CreateInvitation(user, Action(json)));
                case "GET users/{}/credential-container":
                    return Find(m_users, s[1], user => (200, List("CredentialContainer", m_devices.Values.Where(d => d.UserId == user.Id).Select(d => "credential-container/" + d.Id))));
                case "POST users/{}/photo": return Find(m_users, s[1], user => AddPhoto(user, raw));
                case "PUT users/{}/photo/{}/status": return Find(m_users, s[1], user => SetPhotoStatus(user, s[3], (string)json["status"]));
                case "DELETE users/{}/photo/{}": return Find(m_users, s[1], user => user.Photos.RemoveAll(p => p.Id == s[3]) > 0 ? (204, null) : Error(404, "No photo " + s[3]));
                case "GET invitation/{}": return Find(m_invitations, s[1], invitation => (200, new JObject(new JProperty(InvitationKey, new JArray(InvitationJson(invitation))))));
                case "DELETE invitation/{}": return Find(m_invitations, s[1], CancelInvitation);
                case "POST invitation/{}/email": return Find(m_invitations, s[1], Redeem);
                case "GET credential-container/{}": return Find(m_devices, s[1], device => (200, new JObject(new JProperty(ContainerKey, new JArray(DeviceJson(device))))));
                case "DELETE credential-container/{}": return Find(m_devices, s[1], DeleteDevice);
                case "GET credential-container/{}/credential":
                    return Find(m_devices, s[1], device => (200, List("Credential", m_credentials.Values.Where(c => c.DeviceId == device.Id).Select(c => "credential/" + c.Id))));
                case "POST credential-container/{}/credential": return Find(m_devices, s[1], device => Issue(device, Action(json)));
                case "GET credential/{}": return Find(m_credentials, s[1], credential => (200, new JObject(new JProperty(CredentialKey, new JArray(CredentialJson(credential))))));
                case "DELETE credential/{}": return Find(m_credentials, s[1], Revoke);
                case "GET part-number": return (200, List("PartNumber", m_partNumbers.Keys.Select(id => "part-number/" + id)));
                case "GET part-number/{}": return Find(m_partNumbers, s[1], partNumber => (200, new JObject(new JProperty(PartNumberKey, new JArray(PartNumberJson(partNumber))))));
                case "GET part-number/{}/credential":
                    return Find(m_partNumbers, s[1], partNumber => (200, List("Credential", m_credentials.Values.Where(c => c.PartNumberId == partNumber.Id).Select(c => "credential/" + c.Id))));
                case "POST part-number/{}/credential/.search": return Find(m_partNumbers, s[1], partNumber => (200, SearchCredentials(partNumber, json)));
                case "POST callback-registration": return SetCallback(NextId(), json);
                case "PUT callback-registration/{}": return m_callbacks.ContainsKey(s[1]) ? SetCallback(s[1], json) : Error(404, "No callback registration " + s[1]);
                case "GET callback-registration/{}": return m_callbacks.ContainsKey(s[1]) ? (200, CallbackJson(s[1])) : Error(404, "No callback registration " + s[1]);
                case "DELETE callback-registration/{}": return m_callbacks.Remove(s[1]) ? (204, null) : Error(404, "No callback registration " + s[1]);
                default: return Error(404, "No such resource: " + method + " " + api.Groups[2].Value);
            }
        }

        /// <summary>Segments after a collection name are ids (".search", "status" and collection names are not).</summary>
        private static bool IsId(string[] segments, int index)
            => index % 2 == 1 && segments[index] != ".search";

        private (int, JToken) Token(string customerId, string body)
        {
            var form = body.Split('&').Where(pair => pair.Contains('='))
                .ToDictionary(pair => WebUtility.UrlDecode(pair.Substring(0, pair.IndexOf('='))), pair => WebUtility.UrlDecode(pair.Substring(pair.IndexOf('=') + 1)));
            form.TryGetValue("grant_type", out string grantType);
            form.TryGetValue("client_id", out string clientId);
            form.TryGetValue("client_secret", out string clientSecret);
            if (grantType != "client_credentials" || clientId != m_clientId || clientSecret != m_clientSecret || customerId != m_customerId)
            {
                return Error(401, "Invalid client credentials");
            }

            string accessToken = Guid.NewGuid().ToString("N");
            m_tokens.Add(accessToken);
            // The reported expires_in is never enforced: unlike real OAuth2 tokens, these stay
            // valid until ExpireTokens is called.
            return (200, new JObject(new JProperty("access_token", accessToken), new JProperty("token_type", "Bearer"), new JProperty("expires_in", 3600)));
        }

        private static (int, JToken) Find<T>(Dictionary<string, T> items, string id, Func<T, (int, JToken)> found)
            => items.TryGetValue(id, out T item) ? found(item) : Error(404, "No resource " + id);

        private static (int, JToken) Error(int status, string detail)
            => (status, new JObject(new JProperty("status", status), new JProperty("detail", detail)));

        private string NextId() => (m_nextId++).ToString(CultureInfo.InvariantCulture);

        private string Location(string relative) => Url + "/customer/" + m_customerId + "/" + relative;

        private JObject List(string resourceType, IEnumerable<string> locations)
        {
            var resources = locations.Select(location => new JObject(new JProperty("meta", new JObject(
                new JProperty("resourceType", resourceType), new JProperty("location", Location(location)))))).ToList();
            return new JObject(
                new JProperty("schemas", new JArray(ListSchema)),
                new JProperty("totalResults", resources.Count),
                new JProperty("itemsPerPage", resources.Count),
                new JProperty("startIndex", 1),
                new JProperty("Resources", new JArray(resources)));
        }

        private static JObject Action(JObject json) => json[UserActionSchema] as JObject ?? new JObject();

        private static bool Flag(JObject action, string name) => (string)action[name] == "Y";

        private (int, JToken) CreateUser(JObject json)
        {
            var user = new User
            {
                Id = NextId(),
                ExternalId = (string)json["externalId"],
                FamilyName = (string)json["name"]?["familyName"],
                GivenName = (string)json["name"]?["givenName"],
                Email = (string)json["emails"]?.FirstOrDefault()?["value"],
            };
            m_users[user.Id] = user;

            JObject action = Action(json);
            if (Flag(action, "createInvitationCode"))
            {
                var (status, answer) = CreateInvitation(user, action);
                if (status != 200)
                {
                    m_users.Remove(user.Id);
                    return (status, answer);
                }
            }
            return (201, UserJson(user));
        }

        private IEnumerable<string> SearchUsers(JObject json)
        {
            string filter = (string)json["filter"] ?? string.Empty;
            Match externalId = Regex.Match(filter, "externalId eq \"((?:[^\"\\\\]|\\\\.)*)\"");
            string wanted = externalId.Success ? Regex.Unescape(externalId.Groups[1].Value) : null;
            // Only an externalId equality and a status eq "ACTIVE" condition are read from the
            // filter, and any other condition is ignored, so it widens the result where a SCIM
            // service would apply it.
            bool activeOnly = filter.Contains("status eq \"ACTIVE\"");
            return m_users.Values
                .Where(user => (wanted == null || user.ExternalId == wanted) && (!activeOnly || user.Status == "ACTIVE"))
                .Select(user => "users/" + user.Id);
        }

        private (int, JToken) DeleteUser(User user)
        {
            foreach (var credential in m_credentials.Values.Where(c => c.UserId == user.Id))
            {
                credential.Status = "REVOKED";
            }
            foreach (var device in m_devices.Values.Where(d => d.UserId == user.Id).ToList())
            {
                m_devices.Remove(device.Id);
            }
            foreach (var invitation in m_invitations.Values.Where(i => i.UserId == user.Id).ToList())
            {
                m_invitations.Remove(invitation.Id);
            }
            m_users.Remove(user.Id);
            return (204, null);
        }

        private (int, JToken) CreateInvitation(User user, JObject action)
        {
            Credential credential = null;
            if (Flag(action, "assignCredential"))
            {
                var (status, answer, issued) = NewCredential(user.Id, null, (string)action["partNumber"], "ISSUE_INITIATED");
                if (issued == null)
                {
                    return (status, answer);
                }
                credential = issued;
            }

            var invitation = new Invitation
            {
                Id = NextId(),
                UserId = user.Id,
                Code = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(),
                Created = DateTime.UtcNow,
                Expires = DateTime.UtcNow.AddDays(7),
            };
            m_invitations[invitation.Id] = invitation;
            if (Flag(action, "sendInvitationEmail"))
            {
                Redeem(invitation);
            }

            var result = new JObject(new JProperty(InvitationKey, new JArray(InvitationJson(invitation))));
            if (credential != null)
            {
                result.Add(CredentialKey, new JArray(CredentialJson(credential)));
            }
            return (200, result);
        }

        private (int, JToken) CancelInvitation(Invitation invitation)
        {
            if (invitation.Status != "PENDING")
            {
                return Error(400, "Invitation " + invitation.Id + " is " + invitation.Status);
            }
            invitation.Status = "CANCELLED";
            return (204, null);
        }

        /// <summary>The invitation e-mail reaches the phone, which redeems the invitation at once.</summary>
        private (int, JToken) Redeem(Invitation invitation)
        {
            if (invitation.Status != "PENDING")
            {
                return Error(400, "Invitation " + invitation.Id + " is " + invitation.Status);
            }
            invitation.Status = "ACKNOWLEDGED";
            var device = new Device { Id = NextId(), UserId = invitation.UserId };
            m_devices[device.Id] = device;
            foreach (var credential in m_credentials.Values.Where(c => c.UserId == invitation.UserId && c.DeviceId == null && c.Status == "ISSUE_INITIATED"))
            {
                credential.DeviceId = device.Id;
                credential.Status = "ISSUED";
            }
            return (204, null);
        }

        private (int, JToken) DeleteDevice(Device device)
        {
            foreach (var credential in m_credentials.Values.Where(c => c.DeviceId == device.Id))
            {
                credential.Status = "REVOKED";
            }
            m_devices.Remove(device.Id);
            return (204, null);
        }

        private (int, JToken) Issue(Device device, JObject action)
        {
            var (status, answer, credential) = NewCredential(device.UserId, device.Id, (string)action["partNumber"], "ISSUED");
            return credential == null ? (status, answer) : (200, CredentialJson(credential));
        }

        private (int, JToken, Credential) NewCredential(string userId, string deviceId, string partNumberName, string status)
        {
            PartNumber partNumber = m_partNumbers.Values.FirstOrDefault(p => p.Name == partNumberName || p.Id == partNumberName);
            if (partNumber == null)
            {
                var (code, answer) = Error(400, "Unknown part number " + partNumberName);
                return (code, answer, null);
            }
            if (partNumber.Available <= 0)
            {
                var (code, answer) = Error(400, "Part number " + partNumber.Name + " has no credentials left");
                return (code, answer, null);
            }

            partNumber.Available--;
            partNumber.Consumed++;
            var credential = new Credential
            {
                Id = NextId(),
                UserId = userId,
                DeviceId = deviceId,
                PartNumberId = partNumber.Id,
                Status = status,
                CardNumber = m_nextCardNumber++,
            };
            m_credentials[credential.Id] = credential;
            return (200, null, credential);
        }

        private (int, JToken) Revoke(Credential credential)
        {
            if (credential.Status == "REVOKED")
            {
                return Error(400, "Credential " + credential.Id + " is revoked already");
            }
            credential.Status = "REVOKED";
            return (204, null);
        }

        /// <summary>A page of the part number's credentials; filters "status sw" (starts with) and "status ne".</summary>
        private JObject SearchCredentials(PartNumber partNumber, JObject json)
        {
            string filter = (string)json["filter"] ?? string.Empty;
            // Only the first status sw or status ne condition is applied, and every other part of
            // the filter is ignored, where a SCIM service would apply the whole filter.
            Match condition = Regex.Match(filter, "status (sw|ne) \"([^\"]*)\"");
            var matching = m_credentials.Values.Where(c => c.PartNumberId == partNumber.Id)
                .Where(c => !condition.Success
                            || (condition.Groups[1].Value == "sw" ? c.Status.StartsWith(condition.Groups[2].Value, StringComparison.Ordinal) : c.Status != condition.Groups[2].Value))
                .OrderByDescending(c => int.Parse(c.Id, CultureInfo.InvariantCulture))
                .ToList();

            int startIndex = Math.Max(1, int.Parse((string)json["startIndex"] ?? "1", CultureInfo.InvariantCulture));
            int count = int.Parse((string)json["count"] ?? "20", CultureInfo.InvariantCulture);
            var page = matching.Skip(startIndex - 1).Take(count).Select(c => new JObject(
                new JProperty("id", c.Id),
                new JProperty("status", c.Status),
                new JProperty("meta", new JObject(new JProperty("resourceType", "Credential"), new JProperty("location", Location("credential/" + c.Id))))));
            var resources = new JArray(page);
            return new JObject(
                new JProperty("schemas", new JArray(ListSchema)),
                new JProperty("totalResults", matching.Count),
                new JProperty("itemsPerPage", resources.Count),
                new JProperty("startIndex", startIndex),
                new JProperty("Resources", resources));
        }

        private (int, JToken) AddPhoto(User user, byte[] png)
        {
            if (png.Length < 8 || png[0] != 0x89 || png[1] != (byte)'P' || png[2] != (byte)'N' || png[3] != (byte)'G')
            {
                return Error(400, "The photo is no PNG image");
            }
            var photo = new Photo { Id = Guid.NewGuid().ToString(), Status = "PENDING", Png = png };
            user.Photos.Add(photo);
            return (201, new JObject(new JProperty("id", photo.Id), new JProperty("status", photo.Status)));
        }

        private static (int, JToken) SetPhotoStatus(User user, string photoId, string status)
        {
            Photo photo = user.Photos.FirstOrDefault(p => p.Id == photoId);
            if (photo == null)
            {
                return Error(404, "No photo " + photoId);
            }
            if (status != "APPROVE")
            {
                return Error(400, "Unknown photo status " + status);
            }
            photo.Status = "APPROVED";
            return (204, null);
        }

        private (int, JToken) SetCallback(string id, JObject json)
        {
            string url = (string)json[CallbackKey]?["callbackUrl"];
            if (!Uri.TryCreate(url, UriKind.Absolute, out _))
            {
                return Error(400, "A callback registration needs an absolute callbackUrl");
            }
            m_callbacks[id] = url;
            return (201, CallbackJson(id));
        }

        private JObject CallbackJson(string id) => new JObject(
            new JProperty("schemas", new JArray(CallbackKey)),
            new JProperty(CallbackKey, new JObject(new JProperty("callbackUrl", m_callbacks[id]))),
            new JProperty("meta", new JObject(new JProperty("resourceType", "CallbackRegistration"), new JProperty("location", Location("callback-registration/" + id)))));

        private JObject Customer()
        {
            var licenses = m_partNumbers.Values.Select(partNumber =>
            {
                int total = partNumber.Available + partNumber.Consumed;
                string state = partNumber.Available == 0 ? "Full Usage"
                    : partNumber.Consumed * 10 >= total * 9 ? "Nearing Limit"
                    : "Good Standing";
                return new JObject(
                    new JProperty("name", partNumber.Name),
                    new JProperty("partNumber", partNumber.Name),
                    new JProperty("availableQty", partNumber.Available),
                    new JProperty("consumedQty", partNumber.Consumed),
                    new JProperty("startDate", m_started.Date),
                    new JProperty("endDate", m_started.Date.AddYears(1)),
                    new JProperty("licenseState", state));
            });
            return new JObject(
                new JProperty("id", m_customerId),
                new JProperty("name", m_customerId),
                new JProperty("subscriptionMode", "SUBSCRIPTION"),
                new JProperty("activeUsers", m_users.Values.Count(u => m_devices.Values.Any(d => d.UserId == u.Id))),
                new JProperty("pendingInvitations", m_invitations.Values.Count(i => i.Status == "PENDING")),
                new JProperty("totalUsers", m_users.Count),
                new JProperty(LicenseKey, new JArray(licenses)));
        }

        private JObject UserJson(User user) => new JObject(
            new JProperty("schemas", new JArray(UserSchema)),
            new JProperty("id", user.Id),
            new JProperty("externalId", user.ExternalId),
            new JProperty("name", new JObject(new JProperty("familyName", user.FamilyName), new JProperty("givenName", user.GivenName))),
            new JProperty("emails", new JArray(new JObject(new JProperty("value", user.Email)))),
            new JProperty("status", user.Status),
            new JProperty(InvitationKey, new JArray(m_invitations.Values.Where(i => i.UserId == user.Id).Select(InvitationJson))),
            new JProperty(ContainerKey, new JArray(m_devices.Values.Where(d => d.UserId == user.Id).Select(DeviceJson))),
            new JProperty(CredentialKey, new JArray(m_credentials.Values.Where(c => c.UserId == user.Id && c.DeviceId == null).Select(CredentialJson))),
            new JProperty(PhotoKey, new JArray(user.Photos.Select(p => new JObject(new JProperty("id", p.Id), new JProperty("status", p.Status))))),
            new JProperty("meta", new JObject(new JProperty("resourceType", "PACSUser"), new JProperty("location", Location("users/" + user.Id)))));

        private static JObject InvitationJson(Invitation invitation) => new JObject(
            new JProperty("id", invitation.Id),
            new JProperty("invitationCode", invitation.Code),
            new JProperty("status", invitation.Status),
            new JProperty("createdDate", invitation.Created),
            new JProperty("expirationDate", invitation.Expires));

        private JObject DeviceJson(Device device) => new JObject(
            new JProperty("id", device.Id),
            new JProperty("status", device.Status),
            new JProperty("manufacturer", "stand-in"),
            new JProperty("model", "phone"),
            new JProperty("applicationVersion", "1.0"),
            new JProperty(CredentialKey, new JArray(m_credentials.Values.Where(c => c.DeviceId == device.Id).Select(CredentialJson))));

        private JObject CredentialJson(Credential credential) => new JObject(
            new JProperty("id", credential.Id),
            new JProperty("status", credential.Status),
            new JProperty("partNumber", m_partNumbers[credential.PartNumberId].Name),
            new JProperty("partnumberFriendlyName", m_partNumbers[credential.PartNumberId].Name),
            new JProperty("cardnumber", credential.CardNumber),
            new JProperty("credentialType", "MOBILE"));

        private static JObject PartNumberJson(PartNumber partNumber)
        {
            var programmingData = new JObject(new JProperty("format_number", "1"));
            if (partNumber.FacilityCode != null)
            {
                programmingData.Add("facility code", partNumber.FacilityCode);
            }
            return new JObject(
                new JProperty("id", partNumber.Id),
                new JProperty("partNumber", partNumber.Name),
                new JProperty("friendlyName", partNumber.Name),
                new JProperty("availableQty", partNumber.Available),
                new JProperty("programmingData", programmingData));
        }

        public void Dispose()
        {
            m_listener.Stop();
            m_listener.Close();
        }
    }
}
