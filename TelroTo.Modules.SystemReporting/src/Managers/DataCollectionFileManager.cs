/*
 * Validates, copies, hashes and deserializes product data files for data collection. GetCopiedFile
 * checks the product id and the file, then places a timestamped copy under the product's
 * collected-files folder. GetFileData chooses JSON or XML deserialization from the extension.
 * GenerateMD5Hash produces the hex digest used by journal entries and upload requests. Extension
 * checks ignore case and a leading dot.
 */
namespace TelroTo.Modules.SystemReporting.Managers
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Security.Cryptography;
    using System.Xml;
    using System.Xml.Serialization;
    using Common.Constants;
    using Common.Logging;
    using Models.Settings.Serialization.V1;
    using Newtonsoft.Json;

    /// <summary>
    ///   This class manages the collection of the product files.
    /// </summary>
    public class DataCollectionFileManager : IDataCollectionFileManager
    {
        private const string JSON_FORMAT = ".json";
        private const string XML_FORMAT = ".xml";

        private readonly ILoggerHelper _logger;

        public DataCollectionFileManager(ILogHelperFactory logHelperFactory)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DataCollectionFileManager));
        }

        /// <inheritdoc />
        public string GetCopiedFile(Guid productId, string filePath, string expectedExtension)
        {
            if (productId.Equals(Guid.Empty))
            {
                throw new ArgumentException($"{nameof(productId)} argument is empty");
            }

            if (!IsValidFile(filePath, expectedExtension))
            {
                throw new ArgumentException($"Invalid {nameof(filePath)} argument");
            }

            return CopyFile(productId, filePath);
        }

        /// <inheritdoc />
        public T GetFileData<T>(string filePath, string expectedExtension = null)
        {
            if (!IsValidFile(filePath, expectedExtension))
            {
                throw new ArgumentException($"Invalid {nameof(filePath)} argument");
            }

            try
            {
                if (AreEqualExtensions(filePath, JSON_FORMAT))
                {
                    return DeserializeJson<T>(filePath);
                }

                return DeserializeXML<T>(filePath);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "The file could not be deserialized");
            }

            return default(T);
        }

        /// <inheritdoc />
        public string GenerateMD5Hash(string filePath)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(filePath))
                {
                    return string.Concat(md5.ComputeHash(stream).Select(b => b.ToString("x2")));
                }
            }
        }

        private T DeserializeJson<T>(string filePath)
        {
            using (var reader = new StreamReader(filePath))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }

        private T DeserializeXML<T>(string filePath)
        {
            using (var reader = new StreamReader(filePath))
            {
                var xmlSerializer = new XmlSerializer(typeof(T));
                // DTD processing is prohibited and no resolver is set, so a document with a
                // DOCTYPE fails and GetFileData returns default(T).
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (var xmlReader = XmlReader.Create(reader.BaseStream, readerSettings))
                {
                    return (T)xmlSerializer.Deserialize(xmlReader);
                }
            }
        }

        private bool IsValidExtension(string filePath, string expectedExtension)
        {
            // With no expected extension, only .json and .xml files pass.
            if (string.IsNullOrWhiteSpace(expectedExtension))
            {
                return AreEqualExtensions(filePath, JSON_FORMAT) || AreEqualExtensions(filePath, XML_FORMAT);
            }

            return AreEqualExtensions(filePath, expectedExtension);
        }

        /// <summary>
        /// Compares in lower case after removing one leading dot from each side, so .XML, xml and
        /// Xml all match data.xml; a file without an extension compares as an empty string.
        /// </summary>
        private bool AreEqualExtensions(string fileName, string excpectedExtension)
        {
            var fileNameExtension = Path.GetExtension(fileName).ToLower();
            fileNameExtension = fileNameExtension.IndexOf('.') == 0 ? fileNameExtension.Substring(1) : fileNameExtension;

            var normalizedExtension = excpectedExtension.IndexOf('.') == 0
                ? excpectedExtension.Substring(1).ToLower()
                : excpectedExtension.ToLower();

            return normalizedExtension.Equals(fileNameExtension);
        }

        private string CopyFile(Guid productId, string filePath)
        {
            try
            {
                var extension = Path.GetExtension(filePath);
                var fileName = Path.GetFileName(filePath);
                // Copies go into a subfolder named after the source file without its extension,
                // e.g. app for app.log.
                var targetDirectory = Path.Combine(
                    GlobalConstants.GetProductCollectedFilesFolder(productId.ToString()),
                    Path.GetFileNameWithoutExtension(filePath));
                // The stamp has one-second resolution, giving names like <stamp>_app.log. A second
                // copy of the same file within that second hits an existing name, and File.Copy
                // throws because it does not overwrite, so null is returned.
                var timeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH-mm-ss");
                var targetFileName = Path.ChangeExtension(Path.Combine(targetDirectory, $"{timeStamp}_{fileName}"), extension);

                Directory.CreateDirectory(targetDirectory);
                File.Copy(filePath, targetFileName);
                return targetFileName;
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "The file could not be copied");
            }

            return null;
        }

        private bool IsValidFile(string filePath, string expectedExtension = null)
        {
            // A null or empty path, a file that does not exist, or a wrong extension all make the
            // file invalid.
            return !string.IsNullOrEmpty(filePath) &&
                   File.Exists(filePath) &&
                   IsValidExtension(filePath, expectedExtension);
        }
    }
}
