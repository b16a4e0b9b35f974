// Stand-in for the host platform's X.500 name of a certificate subject.
namespace Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement
{
    public class DistinguishedName
    {
        public DistinguishedName(string country, string stateOrProvince, string locality, string organization, string organizationUnit, string commonName)
        {
            Country = country;
            StateOrProvince = stateOrProvince;
            Locality = locality;
            Organization = organization;
            OrganizationUnit = organizationUnit;
            CommonName = commonName;
        }

        public string Country { get; }
        public string StateOrProvince { get; }
        public string Locality { get; }
        public string Organization { get; }
        public string OrganizationUnit { get; }
        public string CommonName { get; }

        /// <summary>The name as X.500 text (C=…, ST=…, L=…, O=…, OU=…, CN=…), empty parts left out.</summary>
        public override string ToString()
        {
            var parts = new System.Collections.Generic.List<string>();
            void Add(string key, string value) { if (!string.IsNullOrEmpty(value)) parts.Add(key + "=" + value); }
            Add("C", Country); Add("ST", StateOrProvince); Add("L", Locality);
            Add("O", Organization); Add("OU", OrganizationUnit); Add("CN", CommonName);
            return string.Join(", ", parts);
        }
    }
}
