/*
 * Checks that a signed XML manifest file carries a valid XML digital signature made with the key
 * of a certificate embedded in this assembly. ValidateSignature first rejects paths that are
 * blank, missing or not ending in .xml. It then loads the certificate on first use and keeps it
 * for later calls. It returns normally when the signature verifies and throws when it does not.
 */
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using TelroTo.Common.Helpers;
using TelroTo.Modules.Exceptions;

namespace TelroTo.Modules.SystemReporting.Managers
{
    public class DataCollectionManifestManager : IDataCollectionManifestManager
    {
        private const string XML_EXTENSION = ".xml";
        private X509Certificate2 Certificate { get; set; }

        public DataCollectionManifestManager()
        {
        }

        public void ValidateSignature(string signedFilePath)
        {
            if (!FileExistsAndIsXml(signedFilePath))
            {
                throw new System.ArgumentException(nameof(signedFilePath));
            }

            // Loaded once, at the first check; a missing resource fails every check, so no manifest
            // is trusted without the certificate, while the module's other services still start.
            if (Certificate == null)
            {
                LoadCertificate();
            }

            var xmlDoc = new XmlDocument();
            // Clearing the resolver stops the load from fetching external DTDs or entities that
            // the file references.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(signedFilePath);
            var signedXml = new SignedXml(xmlDoc);

            var siglist = xmlDoc.GetElementsByTagName("Signature");
            // Only the first Signature element is verified; a file with none passes null here,
            // which SignedXml rejects with an exception.
            signedXml.LoadXml((XmlElement)siglist[0]);

            // Passing true verifies the signature value against the certificate's public key only,
            // without building or checking the certificate chain.
            if (!signedXml.CheckSignature(Certificate, true))
            {
                throw new InvalidSignatureException("Wrong signature");
            }
        }

        private void LoadCertificate()
        {
            var certificate = CertificateHelper.GetCertificateFromRessources(Assembly.GetExecutingAssembly(), $"{nameof(TelroTo)}.{nameof(Modules)}.{nameof(Modules.SystemReporting)}.DataCollectionManifestSign.cer");
            Certificate = new X509Certificate2(certificate);
        }

        private bool FileExistsAndIsXml(string signedFilePath)
        {
            // The extension comparison is ordinal and case-sensitive, so report.xml passes while
            // report.XML makes ValidateSignature throw ArgumentException.
            return !string.IsNullOrWhiteSpace(signedFilePath) &&
                   File.Exists(signedFilePath) &&
                   Path.GetExtension(signedFilePath).Equals(XML_EXTENSION);
        }
    }
}
