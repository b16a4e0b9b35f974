/*
 * Data collection file helpers: copy a product's file given an expected extension, read typed data
 * from a file, and hash a file with MD5.
 */
using System;
using System.Web;
using System.Xml.Serialization;
using TelroTo.Common;
using TelroTo.Common.Logging;

namespace TelroTo.Modules.SystemReporting.Managers
{
    public interface IDataCollectionFileManager
    {
        string GetCopiedFile(Guid productId, string filePath, string expectedExtension);

        T GetFileData<T>(string filePath, string expectedExtension = null);

        string GenerateMD5Hash(string filePath);
    }
}
