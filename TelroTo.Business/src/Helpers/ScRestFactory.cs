/*
 * Turns JSON from a REST interface (Newtonsoft JObject, JArray and JToken values) into model
 * objects: server admin settings, license status, server lists, users, user groups, privileges and
 * token details. The constants and name properties hold the keys each mapper passes to
 * SelectToken. Apart from a fixed privilege lookup table the class keeps no state, so its methods
 * can be called in any order. A required key that is absent makes SelectToken return null and the
 * following ToObject call throw; the version, GUID and private address helpers fall back to a
 * default instead.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.SecurityCenterRest;
using TelroTo.Common;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Business.Helpers
{
    public class ScRestFactory
    {
        public const string VALID = "Valid";
        public const string RUNNING = "Running";
        public const string SERVERS = "Servers";
        public const string VALIDITY = "Validity";
        public const string GRANTED = "Granted";
        public const string AUDIENCE = "Audience";
        public const string ISSUER = "Issuer";
        public const string CLAIMS = "Claims";
        public const string SIGNING_CERTIFICATE = "SigningCertificate";
        public const string TYPE = "Type";
        public const string VALUE = "Value";
        public const string NAME = "Name";

        #region PROPERTIES
        #region SYSTEM
        public string IsMainServerProperty => "LantedorServer_General_IsMainServer";
        /// <summary>
        /// Resolves to "IsMainServer", the key on entries of a server list, whereas
        /// IsMainServerProperty is the key in the admin settings object.
        /// </summary>
        public string EntityIsMainServerProperty => nameof(ServerAdmin.IsMainServer);
        public string ValidationKeyProperty => "Directory_License_ValidationKey";
        public string VersionProperty => "LantedorServer_General_Version";
        public string LicenseProperty => "Directory_License_License";
        public string SystemIdProperty => "szSystemID";
        public string StatusProperty => "Status";
        public string LicenseDetails => "Directory_License_Details";
        public string LicenseValidity => "Directory_License_IsLicenseValid";
        public string NameProperty => NAME;
        public string IdProperty => "Id";
        public string EntityTypeProperty => "EntityType";
        public string CollectionPolicyProperty => "LantedorServer_CollectionPolicy";
        public string PrivateAddressesProperty => "PrivateAddresses";
        public string PrivateAddressesBackwardProperty => "PrivateAddress";
        public string PostLicense => "License";
        #endregion
        #region USER
        public string StateProperty => "State";
        public string UserGuidProperty => "UserGuid";
        public string IsAdministratorProperty => "IsAdministrator";
        #endregion

        #endregion
        public ServerAdmin GetServerAdminInstance(JObject json)
        {
            var serverAdmin = new ServerAdmin();
            try
            {
                // These three keys are required; a missing one throws NullReferenceException,
                // which the catch below passes on.
                serverAdmin.ValidationKey = json.SelectToken(ValidationKeyProperty).ToObject<string>();
                serverAdmin.License = json.SelectToken(LicenseProperty).ToObject<string>();
                serverAdmin.IsMainServer = json.SelectToken(IsMainServerProperty).ToObject<bool>();
                // Property looks only for a top-level key of that name. Enum.TryParse is
                // case-sensitive here and also accepts numeric text; when parsing fails,
                // CollectionPolicy is left as the new ServerAdmin had it rather than set to null.
                if (json.Property(CollectionPolicyProperty) != null)
                {
                    CollectionPolicy collectionPolicy;
                    if (Enum.TryParse(json.SelectToken(CollectionPolicyProperty).ToObject<string>(), out collectionPolicy))
                    {
                        serverAdmin.CollectionPolicy = collectionPolicy;
                    }
                }
                else
                {
                    serverAdmin.CollectionPolicy = null;
                }

                var version = json.SelectToken(VersionProperty).ToObject<string>();
                // A version string in none of the recognised forms leaves InstalledVersion null
                // instead of throwing.
                serverAdmin.InstalledVersion = GetParsedScVersionOrDefault(version);
                return serverAdmin;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public LicenseDetails GetLicenseDetailsInstance(JObject json)
        {
            var details = new LicenseDetails();
            try
            {
                // Ordinal comparison, so "valid" counts as invalid here, unlike in IsLicenseValid.
                // The system ID key is read only for a valid status, so an invalid payload need
                // not carry it.
                details.Valid = json.SelectToken(StatusProperty).ToObject<string>().Equals(VALID);
                details.SystemId = details.Valid
                    ? json.SelectToken(SystemIdProperty).ToObject<string>()
                    : string.Empty;
                return details;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool IsLicenseValid(JObject json)
        {
            try
            {
                return json.SelectToken(VALIDITY).ToObject<string>()
                        .Equals(VALID, StringComparison.InvariantCultureIgnoreCase);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public List<Server> GetServers(JArray json)
        {
            var result = new List<Server>();
            // Every child must carry an EntityType key; only those equal to "Servers" in any
            // letter case are mapped.
            foreach (var server in json.Children()
                .Where(x => x.SelectToken(EntityTypeProperty).ToObject<string>().Equals(SERVERS, StringComparison.InvariantCultureIgnoreCase)))
            {
                // An entry whose Id is not a GUID is skipped rather than failing the whole list.
                var guidParsed = GetParsedGuidOrDefault(server.SelectToken(IdProperty).ToObject<string>());
                if (guidParsed.HasValue)
                {
                    // Names are upper-cased with the current culture, e.g. "srv-01" becomes
                    // "SRV-01".
                    result.Add(new Server()
                    {
                        Id = guidParsed.Value,
                        Name = server.SelectToken(NameProperty).ToObject<string>().ToUpper(),
                        IsMainServer = server.SelectToken(EntityIsMainServerProperty).ToObject<bool>()
                    });
                }
            }
            return result;
        }

        internal List<string> GetPrivateAddresses(JToken slave, string identifier)
        {
            // The identifier always comes first; any addresses found on the entry are appended
            // after it.
            var privateAddr = new List<string> { identifier };

            //SC 5.9 and lower version for the moment
            if (slave?.SelectToken(PrivateAddressesProperty) == null &&
                slave?.SelectToken(PrivateAddressesBackwardProperty) == null)
            {
                return privateAddr;
            }

            try
            {
                // The list form is tried first; if its key is absent or not an array of strings,
                // the exception lands in the empty catch and the single-string key is tried next.
                // ToObject finishes before any address is added, so a failure leaves no partial
                // entries.
                var slavePrivateAddresses = slave.SelectToken(PrivateAddressesProperty).ToObject<List<string>>();
                foreach (var addr in slavePrivateAddresses)
                {
                    privateAddr.Add(addr);
                }
                return privateAddr;
            }
            catch { /*Naming convention was not correct*/}

            try
            {
                // Example: with identifier "srv" and only PrivateAddress set to a string s, the
                // result is ["srv", s]. If this key is also unusable, the list holds just the
                // identifier.
                var slavePrivateAddress = slave.SelectToken(PrivateAddressesBackwardProperty).ToObject<string>();
                privateAddr.Add(slavePrivateAddress);
                return privateAddr;
            }
            catch { /*naming convention was not correct*/}
            return privateAddr;
        }

        public IEnumerable<string> GetUserNames(JArray json)
        {
            var userNames = new List<string>();
            userNames.AddRange(
                        json.Children().Where(user => user.SelectToken(EntityTypeProperty)
                                .Value<string>() == "Users").
                                Select(user => user.SelectToken(NameProperty).ToObject<string>()));
            return userNames;
        }

        public IEnumerable<Guid> GetUserGroupIds(JArray json)
        {
            var userGuids = new List<Guid>();
            userGuids.AddRange(
                        json.Children().Where(user => user.SelectToken(EntityTypeProperty)
                                .Value<string>() == "UserGroups").
                                Select(user => user.SelectToken(IdProperty).ToObject<Guid>()));
            return userGuids;
        }

        public CurrentUserInfo GetCurrentUserInfo(JToken json)
        {
            var userGuidStr = json.SelectToken(UserGuidProperty).ToObject<string>();
            var userGuid = GetParsedGuidOrDefault(userGuidStr);
            // An unparseable UserGuid fails the whole call with InvalidOperationException before
            // IsAdministrator is read.
            if (!userGuid.HasValue)
            {
                throw new InvalidOperationException("User Guid is invalid");
            }
            var isAdmin = json.SelectToken(IsAdministratorProperty).ToObject<bool>();
            return new CurrentUserInfo()
            {
                Id = userGuid.Value,
                IsAdmin = isAdmin
            };
        }

        public RawTokenDetails GetServerAdminRawTokenDetails(JObject json)
        {
            var audience = json.SelectToken(AUDIENCE).ToObject<string>();
            var issuer = json.SelectToken(ISSUER).ToObject<string>();
            var claims = new List<Claim>();
            // Claims keep their JSON order; each one needs both Type and Value keys, and a missing
            // Claims key throws.
            foreach (var claimJson in json.SelectToken(CLAIMS).Children())
            {
                var type = claimJson.SelectToken(TYPE).ToObject<string>();
                var value = claimJson.SelectToken(VALUE).ToObject<string>();
                claims.Add(new Claim() { Type = type, Value = value });
            }
            var signingCertificate = json.SelectToken(SIGNING_CERTIFICATE).ToObject<string>();

            return new RawTokenDetails()
            {
                Audience = audience,
                Issuer = issuer,
                Claims = claims,
                SigningCertificate = signingCertificate
            };
        }

        public User GetUser(JObject userJson, JArray privilegesJson)
        {
            var name = userJson.SelectToken(NAME).ToObject<string>();

            // Privileges come from the separate array, not from the user object.
            var user = new User()
            {
                Name = name,
                Privileges = GetUserPrivileges(privilegesJson)
            };
            return user;
        }

        /// <summary>
        /// Only these two privilege IDs are recognised; any other granted ID is dropped by
        /// GetUserPrivileges.
        /// </summary>
        private readonly IDictionary<Guid, PrivilegeType> _privileges = new Dictionary<Guid, PrivilegeType>()
        {
            { new Guid("B19AC2A4-C6DC-4762-9977-E9C8FFA1A1D5"), PrivilegeType.View_Plugin },
            { new Guid("26964A37-F773-4B66-8E42-1A7B7A4A0612"), PrivilegeType.View_SystemAdmin }
        };

        private IEnumerable<PrivilegeType> GetUserPrivileges(JArray json)
        {
            var result = new List<PrivilegeType>();
            var privileges = json.Children();
            foreach (var privilege in privileges)
            {
                var guidStr = privilege.SelectToken(IdProperty).ToObject<string>();
                var guid = GetParsedGuidOrDefault(guidStr);

                // The && short-circuits, so an entry with an unparseable Id needs no State key;
                // State must equal "Granted" in any letter case. The same granted ID listed twice
                // is added twice.
                if (guid.HasValue && 
                    privilege.SelectToken(StateProperty).ToObject<string>().Equals(GRANTED, StringComparison.InvariantCultureIgnoreCase))
                {
                    var guidParsed = guid.Value;
                    if (_privileges.ContainsKey(guidParsed))
                    {
                        result.Add(_privileges[guidParsed]);
                    }
                }
            }

            return result;
        }

        private Version GetParsedScVersionOrDefault(string versionStr)
        {
            if (string.IsNullOrWhiteSpace(versionStr)) return null;

            try
            {
                //For regular versions like 5.7.1.0
                var version = GetParsedVersionOrDefault(versionStr);
                if (version != null) return version;

                //Omnicast case, such as 4.8 (2675.15245)
                var L = versionStr.IndexOf("(", StringComparison.InvariantCultureIgnoreCase);
                var R = versionStr.IndexOf(")", StringComparison.InvariantCultureIgnoreCase);
                if (L != -1 && R != -1)
                {
                    // For "4.8 (2675.15245)", L is 4 and R is 15, so Substring(5, 10) gives
                    // "2675.15245", and that number, not 4.8, becomes the version. A ")" before
                    // the "(" makes the length negative, and the exception goes to the empty
                    // catch.
                    version = GetParsedVersionOrDefault(versionStr.Substring(L + 1, R - L - 1));
                    if (version != null) return version;
                }

                //Security Center SDK undocumented version string: e.g. Build Version: Version 5.7 (Microsoft Windows NT 6.1.7601 Service Pack 1)
                const string BUILD_VERSION_DELIMITER = "Version";
                var index = versionStr.IndexOf(BUILD_VERSION_DELIMITER, StringComparison.InvariantCultureIgnoreCase);
                if (index != -1)
                {
                    // Exactly three characters after "Version " are parsed: for "Version 5.7
                    // (...)" index is 0 and Substring(8, 3) is "5.7". Too few remaining characters
                    // throw into the empty catch, giving null.
                    version = GetParsedVersionOrDefault(versionStr.Substring(index + BUILD_VERSION_DELIMITER.Length + 1, 3));
                    if (version != null)
                    {
                        return new Version(version.Major, version.Minor, 0, 0);
                    }
                }
            }
            catch { }

            return null;
        }
        private Version GetParsedVersionOrDefault(string versionStr)
        {
            if (Version.TryParse(versionStr, out Version version))
            {
                return version;
            }
            return null;
        }

        /// <summary>
        /// Like GetParsedVersionOrDefault, turns null or malformed text into null instead of
        /// throwing, leaving each caller to skip or reject the entry.
        /// </summary>
        private Guid? GetParsedGuidOrDefault(string guidStr)
        {
            if (Guid.TryParse(guidStr, out Guid guid))
            {
                return guid;
            }
            return null;
        }
    }
}
