namespace Lantedor.Synergis.Windows.Data.Application
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using Lantedor.Platform.Windows.Data;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Windows.Data.Diagnostics;

    /// <summary>
    /// Application branding.
    /// </summary>
    [XmlRoot]
    public sealed class Branding
    {
        #region Fields

        /// <summary>
        /// An empty/default branding.
        /// </summary>
        public static readonly Branding Empty;

        /// <summary>
        /// A value indicating whether to use custom branding.
        /// </summary>
        private static bool s_useBranding;

        #endregion

        #region ctor

        /// <summary>
        /// A static class constructor.
        /// </summary>
        static Branding()
        {
            // Empty is a distinct instance, and PlatformApplicationData compares against it by
            // reference.
            Empty = new Branding();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Serializes to a string.
        /// </summary>
        public string Serialize()
        {
            // Failures are traced and give null instead of throwing.
            try
            {
                using (var writer = new StringWriter())
                {
                    var serializer = new XmlSerializer(typeof(Branding));
                    serializer.Serialize(writer, this);
                    return writer.ToString();
                }
            }
            catch (Exception e)
            {
                ApplicationDiagnostic.Trace("Error occurred while serializing Branding", e);
            }

            return null;
        }

        /// <summary>
        /// Deserializes an XML string.
        /// </summary>
        /// <param name="xml">The XML string</param>
        /// <returns>The parsed branding.</returns>
        public static Branding Deserialize(string xml)
        {
            // Malformed XML or a root that is not a Branding is traced and gives null.
            try
            {
                var serializer = new XmlSerializer(typeof(Branding));

                using (var reader = new StringReader(xml))
                {
                    return serializer.Deserialize(reader) as Branding;
                }
            }
            catch (Exception e)
            {
                ApplicationDiagnostic.Trace("Error occurred while deserializing Branding", e);
            }

            return null;
        }

        /// <summary>
        /// Loads branding data from the given file.
        /// </summary>
        public static Branding Load(string filePath)
        {
            Branding value = null;

            // Nothing is read unless branding is enabled and the file exists. In that case, and on
            // any exception, the result is null.
            if (File.Exists(filePath) && UseBranding)
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(Branding));
                    using (var reader = new StreamReader(filePath))
                    {
                        var document = new XmlDocument();
                        // Without a resolver, external DTDs and entities are not fetched while
                        // loading.
                        document.XmlResolver = null;
                        document.Load(reader);

                        // The document needs exactly one Signature element that verifies against
                        // the embedded key. Deserialization then reads from this same loaded
                        // document, so the checked content is what gets used.
                        bool valid = VerifySignature(document);
                        if (valid && document.DocumentElement != null)
                        {
                            using (var nodeReader = new XmlNodeReader(document.DocumentElement))
                            {
                                value = serializer.Deserialize(nodeReader) as Branding;
                            }
                        }
                    }

                    return value;
                }
                catch
                {
                    // Any failure will be ignored...
                }
            }

            return value;
        }

        /// <summary>
        /// Saves branding data to the given file path.
        /// </summary>
        public static void Save(string filePath, Branding value)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(Branding));
                using (var writer = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    // The file is overwritten as UTF-8, and failures are silently ignored. No
                    // signature is written, so a saved file is not accepted by Load until it is
                    // signed.
                    serializer.Serialize(writer, value);
                }
            }
            catch
            {
                // Any failure will be ignored...
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the currently loaded branding.
        /// </summary>
        [XmlIgnore]
        public static Branding Current
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the product edition.
        /// </summary>
        [XmlElement("Edition")]
        public string Edition
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the product logo.
        /// </summary>
        [XmlElement("ProductLogo")]
        public string ProductLogo
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the company logo.
        /// </summary>
        [XmlElement("CompanyLogo")]
        public string CompanyLogo
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use branding.
        /// </summary>
        [XmlIgnore]
        public static bool UseBranding
        {
            get
            {
                return s_useBranding;
            }

            set
            {
                // Setting true reloads Current every time. Setting false leaves the already loaded
                // Current in place.
                s_useBranding = value;
                if (s_useBranding)
                {
                    // Load current branding...
                    Load();
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Loads the appropriate branding configuration (if found).
        /// </summary>
        private static void Load()
        {
            var asmDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (asmDir != null)
            {
                string filePath = null;
                // The culture name is lower-cased. For example, fr-CA looks for
                // "branding.fr-ca.xml" in the assembly folder before falling back to
                // "branding.xml".
                string productCultureName = TLanguage.CurrentCulture.Name.ToLower();

                // Try using the current culture specific settings...
                var filePath1 = Path.Combine(asmDir, string.Format("{0}.{1}.{2}", "branding", productCultureName, "xml"));
                if (File.Exists(filePath1))
                {
                    filePath = filePath1;
                }
                else
                {
                    // Try using the culture independant settings...
                    var filePath2 = Path.Combine(asmDir, string.Format("{0}.{1}", "branding", "xml"));
                    if (File.Exists(filePath2))
                    {
                        filePath = filePath2;
                    }
                }

                // When neither file exists, Current is left unchanged.
                if (!string.IsNullOrEmpty(filePath))
                {
                    // A file that exists but fails loading or verification sets Current to null.
                    Current = Load(filePath);
                }
            }
        }

        /// <summary>
        /// Verifies a certain signature.
        /// </summary>
        private static bool VerifySignature(XmlDocument document)
        {
            var signedXml = new SignedXml(document);

            var nodeList = document.GetElementsByTagName("Signature");
            // Zero Signature elements, or more than one, fail verification.
            if (nodeList.Count != 1)
            {
                return false;
            }

            signedXml.LoadXml((XmlElement)nodeList[0]);

            // Only files signed with the private key matching this embedded public key are
            // accepted.
            var key = RSA.Create();
            key.FromXmlString("<RSAKeyValue><Modulus>yBwZJEBDfZqYj9CQNF3+2G7cIp77hpm5TEdzCRTwFOrdFxADWEB1aZEWz8iY/IZ4lEztXafVa2Vy2CPA0k7OKRRUrYooNT6p1Aae2oBzGUFTT90fF7a1SMon41h9jKHf0tGrG+f6rl3tW8abYqtPYpZGjF+0WgGTdYNimLWDTJL3TE+P6wMmX4qY9hrRmhr6hKWkq1+NTpCnnet3lc74w1kqCI8wPOjDTz97c4tccsm1A9CeztB4qs2/FDJpx2fTAuhRCDFEZuwFXv5VRGUXlyT0Na1cBzYmqLlR3PsiDZg2m+oPQcy4F7hvo7kZAKEKqqU6Qc+prBhu1T7RdbgKdQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");

            // The signature is checked against this key only, not against any key info carried in
            // the document.
            return signedXml.CheckSignature(key);
        }

        /// <summary>
        /// Sets the state of the ignore flag in the platform.
        /// </summary>
        public static void SetIgnoreFlag(bool value)
        {
            try
            {
                var platformApp = PlatformApplication.Current;
                if (platformApp != null)
                {
                    // Set the UseBranding property to the inverse of the ignore flag without changing the global UseBranding flag since we want the UserGroup branding to be still applied...
                    var mode = platformApp.Mode;
                    // Only the platform mode flag is changed; s_useBranding and Current are not
                    // affected.
                    mode.UseBranding = !value;
                    platformApp.SetApplicationMode(mode);
                }
            }
            catch (Exception e)
            {
                // Errors are traced and not rethrown.
                ApplicationDiagnostic.Trace("Error occurred in Branding::SetIgnoreFlag", e);
            }
        }

        #endregion
    }
}
