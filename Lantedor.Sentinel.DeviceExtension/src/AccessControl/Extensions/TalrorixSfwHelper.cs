/*
 * Checks whether a firmware package file in the SFV2 format declares support for a given interface
 * type. TryExtractHeaders reads the global header into a dictionary from tag to bytes.
 * ValidatePackageSupportedTypes then reads the INTF tag from it as a comma-separated ASCII list
 * whose entries each contain a '#'. Every failure, thrown or not, ends as a false result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Lantedor;

namespace Lantedor.AccessControl.Extensions
{
    public static class TalrorixSfwHelper
    {
        #region Public static methods

        /// <summary>
        /// Example: an INTF value of "A#1,B#2" yields the types A and B, so interfaceType "B"
        /// returns true. The comparison is exact and case-sensitive, and any entry without '#'
        /// rejects the whole package.
        /// </summary>
        public static bool ValidatePackageSupportedTypes(string filePath, string interfaceType)
        {
            try
            {
                // FileShare.None makes the open fail while another handle has the file open, and
                // the catch reports that as false.
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    if (!TryExtractHeaders(fs, out var headers))
                    {
                        return false;
                    }

                    if (!headers.TryGetValue("INTF", out var intfValue))
                    {
                        return false;
                    }

                    var intfTypes = Encoding.ASCII.GetString(intfValue).Split(',');
                    for (var i = 0; i < intfTypes.Length; i++)
                    {
                        var index = intfTypes[i].IndexOf('#');
                        if (index < 0)
                            return false;

                        // Only the text before the first '#' in each entry is kept for the
                        // comparison.
                        intfTypes[i] = intfTypes[i].Substring(0, index);
                    }

                    return EnumerableExtras.Any(intfTypes, x => x == interfaceType);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Private static methods

        /// <summary>
        /// Reads the 4 ASCII bytes "SFV2", a 4-byte global header length, and then that many bytes
        /// of records. Each record is a 4-byte ASCII tag, a 4-byte value length and the value.
        /// Lengths are decoded with BitConverter in the machine's byte order. Returns false on a
        /// wrong magic or a truncated record, while a duplicate tag or a negative length throws
        /// instead.
        /// </summary>
        private static bool TryExtractHeaders(Stream fs, out Dictionary<string, byte[]> headers)
        {
            headers = new Dictionary<string, byte[]>();

            var headerTagLength = 4;
            var headerValueLength = 4;

            var buffer = new byte[headerTagLength];
            var headerValueBuffer = new byte[headerValueLength];

            fs.Seek(0, SeekOrigin.Begin);
            fs.Read(buffer, 0, headerTagLength); // read "SFV2"

            var headerTag = Encoding.ASCII.GetString(buffer);
            if (headerTag != "SFV2")
            {
                return false;
            }

            fs.Read(headerValueBuffer, 0, headerValueLength);
            var globalHeaderLength = BitConverter.ToInt32(headerValueBuffer, 0);

            var s = new byte[globalHeaderLength];
            fs.Read(s, 0, globalHeaderLength);


            using (var ms = new MemoryStream(s))
            {
                // The loop ends only when the records exactly fill the header; a short read of any
                // part returns false.
                while (ms.Position != ms.Length)
                {
                    var tagBuffer = new byte[4];
                    var subValueBuffer = new byte[4];

                    if (ms.Read(tagBuffer, 0, headerTagLength) != headerTagLength) //Tag len
                    {
                        return false;
                    }

                    if (ms.Read(subValueBuffer, 0, headerValueLength) != headerValueLength) //Token len
                    {
                        return false;
                    }

                    var valueBuffer = new byte[BitConverter.ToInt32(subValueBuffer, 0)];
                    if (ms.Read(valueBuffer, 0, valueBuffer.Length) != valueBuffer.Length)
                    {
                        return false;
                    }

                    headers.Add(Encoding.ASCII.GetString(tagBuffer), valueBuffer);
                }
            }
            return true;
        }
        #endregion
    }
}
