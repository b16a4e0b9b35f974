/*
 * Rebuilds certificate-signing-request parameters from an existing certificate, so a replacement
 * can reuse its subject, lifetime and extensions. ExtractParameters formats the subject name with
 * one component per line and pulls each field out with a line-anchored regex. It builds a
 * DistinguishedName from these fields, approximates the validity period with GregorianDuration and
 * passes every extension through.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using System.Text.RegularExpressions;

using Lantedor.Platform.Common;
using Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    public static class CertificateSigningRequestParametersExtractor
    {
        public static CertificateSigningRequestParameters ExtractParameters(X509Certificate2 certificate)
        {
            Guard.ArgumentNotNull(certificate, nameof(certificate));

            // Format(true) puts each relative distinguished name on its own line, which the
            // multiline anchors in ExtractName rely on.
            var subjectName = certificate.SubjectName.Format(true);

            var country = ExtractName(s_countryName, subjectName);
            var stateOrProvince = ExtractName(s_stateOrProvinceName, subjectName);
            var locality = ExtractName(s_localityName, subjectName);
            var organization = ExtractName(s_organizationName, subjectName);
            var organizationUnit = ExtractName(s_organizationUnitName, subjectName);
            // An absent component becomes an empty string, not null; when a component repeats,
            // only its first line is taken.
            var commonName = ExtractName(s_commonName, subjectName);

            var certifiedName = new DistinguishedName(country, stateOrProvince, locality, organization, organizationUnit, commonName);

            var certificateDuration = GregorianDuration.GetApproximateDuration(certificate.NotBefore, certificate.NotAfter);

            // The second argument is always an empty string array; the extensions are copied from
            // the certificate as they are.
            return new CertificateSigningRequestParameters(certifiedName, Array.Empty<string>(), certificateDuration, certificate.Extensions.Cast<X509Extension>());
        }

        private static string ExtractName(string nameComponent, string subjectName)
        {
            // The prefix is used as a regex pattern, not literal text, and is anchored to the
            // line start, so "C=" does not match inside "DC=".
            var match = Regex.Match(subjectName, $"^{nameComponent}(.+){Environment.NewLine}", RegexOptions.Multiline);
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return string.Empty;
        }

        private static readonly string s_countryName = "C=";
        /// <summary>
        /// As a regex, "ST?=" matches both "S=" and "ST=" at the start of a line.
        /// </summary>
        private static readonly string s_stateOrProvinceName = "ST?=";
        private static readonly string s_localityName = "L=";
        private static readonly string s_organizationName = "O=";
        private static readonly string s_organizationUnitName = "OU=";
        private static readonly string s_commonName = "CN=";

    }
}
