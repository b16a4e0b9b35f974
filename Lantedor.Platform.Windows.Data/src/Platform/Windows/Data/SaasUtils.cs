/*
 * Static helpers for the SaaS client: an in-memory log that AddLog fills and ShowLogs writes to a
 * text file, a JWT check that judges only the token's lifetime, and a lookup of the system name to
 * display. CloudSystemName and CloudSystemId are process-wide state that any caller can set, and
 * RetrieveSystemName reads CloudSystemName ahead of the stored configuration.
 */
using System;
using System.Diagnostics;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;
using Lantedor.Directory.Proxy.Helpers;
using System.IO;
using Lantedor.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Diagnostics.Logging.Core;

namespace Lantedor.Platform.Windows.Data
{
    public static class SaasUtils
    {
        /// <summary>
        /// Holds every entry appended by AddLog; nothing here clears it, so ShowLogs writes the
        /// whole history so far.
        /// </summary>
        private static readonly StringBuilder s_log = new StringBuilder();

        /// <summary>
        /// Gets or sets the cloud name to be displayed.
        /// </summary>
        public static string? CloudSystemName { get; set; }

        /// <summary>
        /// Gets or sets the cloud ID to be displayed
        /// </summary>
        public static string? CloudSystemId { get; set; }

        /// <summary>
        /// Validates if the token is expired
        /// </summary>
        public static bool IsTokenExpired(string? token)
        {
            // Captured once, so both lifetime bounds are compared against the same instant.
            DateTime universalTime = DateTime.UtcNow;
            JwtSecurityTokenHandler handler = new JwtSecurityTokenHandler();

            var tokenValidationParameters = new TokenValidationParameters()
            {
                ValidateLifetime = true,
                ValidateAudience = false,
                ValidateIssuer = false,
                ValidateIssuerSigningKey = false,
                ValidateSignatureLast = true,
                SignatureValidator = (internalToken, parameters) =>
                {
                    // The signature step only parses the raw token and hands it back, so the
                    // lifetime check is what decides the result for a well-formed token.
                    var jwt = new JwtSecurityToken(internalToken);
                    return jwt;
                },
                LifetimeValidator = (before, expires, tokenToValidate, param) =>
                {
                    // Rejects a token that is not yet valid or already expired; a missing bound
                    // passes. For example, an expiry of 10:00 UTC checked at 10:05 UTC returns
                    // false here.
                    if (before is not null && before.Value > universalTime)
                        return false;
                    if (expires is not null && expires.Value < universalTime)
                        return false;
                    return true;
                }
            };

            // Any exception, whether from a null or malformed token or a rejected lifetime, is
            // swallowed and reported as expired.
            try
            {
                handler.ValidateToken(token, tokenValidationParameters, out var validatedToken);
                if (validatedToken != null)
                    return false;
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Adds log to the log property 
        /// </summary>
        /// <param name="severity">The severity of the log</param>
        /// <param name="log">real log</param>
        public static void AddLog(LogSeverity severity, string? log)
        {
            // Null or empty messages are dropped; others get the local time and severity as a
            // prefix.
            if (!String.IsNullOrEmpty(log))
            {
                string currentLog = String.Format("{0} {1}: {2}", DateTime.Now, severity, log);
                s_log.AppendLine(currentLog);
            }
        }

        /// <summary>
        /// Retrieves the system name from the given datastoreProxy
        /// </summary>
        /// <param name="proxy">The datastore proxy.</param>
        public static string RetrieveSystemName(IDatastoreProxy? proxy)
        {
            string systemName = string.Empty;

            // Without a proxy or a system configuration the result stays empty.
            var sysConfig = proxy?.EntityManager.SystemConfiguration;
            if (sysConfig is not null)
            {
                // Priority is CloudSystemName, then the SaaS configuration's SystemName, then the
                // configuration's own Name; each later source is read only when the earlier one
                // gave null or empty.
                systemName = CloudSystemName;

                if (string.IsNullOrEmpty(systemName))
                {
                    var securityCenterSaasConfiguration = SecurityCenterSaasConfigHelper.GetSecurityCenterSaasConfig(proxy!.EntityManager.SystemConfiguration);
                    if (securityCenterSaasConfiguration != null
                        && !string.IsNullOrEmpty(securityCenterSaasConfiguration.SystemName))
                    {
                        systemName = securityCenterSaasConfiguration.SystemName;
                    }
                }

                if (string.IsNullOrEmpty(systemName))
                {
                    systemName = sysConfig.Name;
                }
            }

            return systemName;
        }

        /// <summary>
        /// Shows the logs by writing them to a temporary file selected in the explorer.
        /// </summary>
        public static void ShowLogs()
        {
            try
            {
                // GetTempFileName creates an empty .tmp file, and ChangeExtension only alters the
                // path, so the log goes to a new .txt file beside it, which Explorer then opens
                // selected; any failure is ignored.
                string tempFile = Path.GetTempFileName();
                tempFile = Path.ChangeExtension(tempFile, ".txt");

                File.WriteAllText(tempFile, s_log.ToString());

                Process.Start("explorer.exe", "/select," + tempFile);
            }
            catch { }
        }

    }
}
