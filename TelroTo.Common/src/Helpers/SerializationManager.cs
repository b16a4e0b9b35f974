/*
 * Reads and writes objects as XML files, either in plain form or encrypted with Rijndael. The
 * encrypted methods get their key and IV from NewRijndaelManaged. It derives both from the
 * security identifier string read through ComputerManager and the caller's salt, so a file
 * decrypts only where that same identifier and salt are available. The plain writers take a lock
 * on the instance, so writes through one SerializationManager run one at a time. The encrypted
 * writer and all readers take no lock.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using TelroTo.Common.Resources;

namespace TelroTo.Common.Helpers
{
    public class SerializationManager : ISerializationManager
    {
        /// <summary>
        /// File.Open with only a mode opens the file for read and write with no sharing, so it
        /// fails while another handle holds the file. A different identifier or salt gives
        /// different key bytes, and this typically ends in an exception from decryption or from XML
        /// parsing.
        /// </summary>
        public T DeserializeFromEncryptedXml<T>(string filename, string salt)
        {
            var rijndael = NewRijndaelManaged(salt);
            var cryptoTransform = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);

            using (FileStream file = File.Open(filename, FileMode.Open))
            {
                using (var cryptoStream = new CryptoStream(file, cryptoTransform, CryptoStreamMode.Read))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    return (T) serializer.Deserialize(cryptoStream);
                }
            }
        }

        /// <summary>
        /// Opens the file read-only and lets other handles keep reading and writing it, so a file
        /// that is being written can still be read.
        /// </summary>
        public T DeserializeFromXml<T>(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (Stream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return (T) serializer.Deserialize(fs);
            }
        }

        /// <summary>
        /// FileMode.Create replaces any existing file with the same name.
        /// </summary>
        public void SerializeToEncryptedXml<T>(T objectToSerialize, string filename, string salt)
        {
            var rijndael = NewRijndaelManaged(salt);
            var cryptoTransform = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);

            using (FileStream file = File.Open(filename, FileMode.Create))
            {
                // Disposing the CryptoStream writes the final padded block; the data is complete
                // only after this inner using block ends.
                using (var cryptoStream = new CryptoStream(file, cryptoTransform, CryptoStreamMode.Write))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(cryptoStream, objectToSerialize);
                }

                file.Close();
            }
        }

        /// <summary>
        /// The lock only orders writes made through this instance; other instances and processes
        /// are not blocked. StreamWriter overwrites the file and writes UTF-8.
        /// </summary>
        public void SerializeToXml<T>(T objectToSerialize, string filename)
        {
            var serializer = new XmlSerializer(typeof(T));

            lock (this)
            {
                using (TextWriter writer = new StreamWriter(filename))
                {
                    serializer.Serialize(writer, objectToSerialize);
                }
            }
        }

        /// <summary>
        /// Adds a version attribute to the root element before writing. For version 3 the root gets
        /// version="3", replacing any version attribute already there.
        /// </summary>
        public void SerializeToXml<T>(T objectToSerialize, string filename, int version)
        {
            var serializer = new XmlSerializer(typeof(T));

            // Serialize in memory to avoid unnecessary disk writes.
            var document = new XDocument();
            using (var xmlWriter = document.CreateWriter())
            {
                serializer.Serialize(xmlWriter, objectToSerialize);
            }

            // Root is null only if nothing was serialized; the attribute is then skipped and an
            // empty document is saved.
            document.Root?.SetAttributeValue("version", version);

            lock (this)
            {
                using (var writer = new StreamWriter(filename))
                {
                    document.Save(writer);
                }
            }
        }

        public void SerializeToXmlRaw<T>(T objectToSerialize, string filename)
        {
            var serializer = new XmlSerializer(typeof(T));

            // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding its
            // default xmlns:xsi and xmlns:xsd declarations to the root.
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            lock (this)
            {
                using (TextWriter writer = new StreamWriter(filename))
                {
                    serializer.Serialize(writer, objectToSerialize, ns);
                }
            }
        }

        /// <summary>
        /// Derives the key and IV with PBKDF2 (Rfc2898DeriveBytes with its default iteration count)
        /// from the identifier string, using the salt bytes as salt. The output is the same every
        /// time for the same inputs, which is what lets decryption rebuild the key used for
        /// encryption. Rfc2898DeriveBytes rejects salts shorter than 8 bytes.
        /// </summary>
        private static RijndaelManaged NewRijndaelManaged(string salt)
        {
            if (salt == null)
            {
                throw new ArgumentNullException(CommonResources.STE_SALT_ARGUMENT_NULL_EXCEPTION);
            }
            
            // ASCII turns every non-ASCII character into "?", so two salts that differ only in
            // such characters produce the same key.
            byte[] saltBytes = Encoding.ASCII.GetBytes(salt);

            var serviceManager = new ComputerManager();

            var securityIdentifier = serviceManager.GetWindowsSecurityIdentifier().Value;

            var key = new Rfc2898DeriveBytes(securityIdentifier, saltBytes);

            var rijndael = new RijndaelManaged();
            // With the default 256-bit key and 128-bit block, this takes the first 32 derived
            // bytes for the key. The IV then reads the next 16 bytes from the same stream, so the
            // two calls must stay in this order.
            rijndael.Key = key.GetBytes(rijndael.KeySize / 8);
            rijndael.IV = key.GetBytes(rijndael.BlockSize / 8);

            return rijndael;
        }
    }
}
