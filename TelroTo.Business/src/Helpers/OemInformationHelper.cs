/*
 * Splits a free-text model description into hardware model, software revision, part number and
 * serial number, matching each label with its own regular expression. Matching uppercases both the
 * pattern and the input, so labels are found regardless of case and every returned value is
 * uppercase.
 */
using System;
using TelroTo.Common;
using System.Text.RegularExpressions;
using TelroTo.Business.Model;

namespace TelroTo.Business.Helpers
{
    public class OemInformationHelper
    {

        public static OemInformation GetOemInformationFromSvModel(string svModel)
        {

            string hardwareModel = ExtractHardwareModelFromString(svModel);
            string softwareRevision = ExtractSoftwareRevisionFromString(svModel);
            string partNumber = ExtractPartNumberFromString(svModel);
            string serialNumber = ExtractSerialNumberFromString(svModel);

            return new OemInformation(hardwareModel, softwareRevision, partNumber, serialNumber);
        }
        
        internal static string ExtractSoftwareRevisionFromString(string completeModelInfo)
        {
            // The capture runs to the end of the line, so a single-line input such as "Software
            // revision: 2.0 Part Number: P9" yields "2.0 PART NUMBER: P9".
            const string pattern = "Software revision:(.*)";
            return GetMatchFromRegex(pattern, completeModelInfo);
        }

        internal static string ExtractHardwareModelFromString(string completeModelInfo)
        {
            // The greedy capture runs to the last "Software" on the same line; "Hardware model: X1
            // Software revision: 2.0" gives "X1".
            const string pattern = "Hardware model:(.*)Software";
            return GetMatchFromRegex(pattern, completeModelInfo);
        }

        internal static string ExtractPartNumberFromString(string completeModelInfo)
        {
            // The lazy capture stops at the first "Serial" after the label.
            const string pattern = "Part Number:(.*?)Serial";
            return GetMatchFromRegex(pattern, completeModelInfo);
        }

        internal static string ExtractSerialNumberFromString(string completeModelInfo)
        {
            const string pattern = "Serial Number:(.*)";
            return GetMatchFromRegex(pattern, completeModelInfo);
        }

        private static string GetMatchFromRegex(string pattern, string input)
        {
            string match = string.Empty;

            //make sure pattern is capitals
            Regex regexPattern = new Regex(pattern.ToUpper());

            // Search both input and pattern as capitals
            if (regexPattern.IsMatch(input.ToUpper()))
            {
                // A null input throws on ToUpper, and a missing label leaves the empty default.
                // Group 1 holds the captured text, which is trimmed of surrounding spaces.
                Match nextMatch = regexPattern.Match(input.ToUpper());

                if (nextMatch.Groups.Count >= 1)
                {
                    match = nextMatch.Groups[1].ToString().Trim();
                }
            }

            return match;
        }
    }
}
