/*
 * Parses separator-delimited text files into dictionaries with case-insensitive keys. ReadRecords
 * keeps each block as its own dictionary; Read flattens all blocks into one, keeping the first
 * value seen for each key. A missing file gives an empty result from both methods, not an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TelroTo.Modules.Core.PropertyGridValues
{
    /// <summary>
    /// Reads "name=value" or "name: value" lines (os-release, cpuinfo, meminfo, uevent files) into records;
    /// a blank line ends a record. Quotes around a value are removed.
    /// </summary>
    public static class KeyValueFile
    {
        public static IList<IDictionary<string, string>> ReadRecords(string path, char separator)
        {
            var records = new List<IDictionary<string, string>>();
            if (!File.Exists(path))
            {
                return records;
            }

            var record = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var line in File.ReadAllLines(path))
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    // A run of several blank lines still ends only one record, so no empty records
                    // are produced.
                    if (record.Count > 0)
                    {
                        records.Add(record);
                        record = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    }
                    continue;
                }

                // Only the first separator splits the line, so "PRETTY_NAME=a=b" gives the value
                // "a=b". Lines with no separator, or with the separator first, are ignored.
                var index = line.IndexOf(separator);
                if (index <= 0)
                {
                    continue;
                }

                // Trimming both parts lets "model name\t: X" give the key "model name" and the
                // value "X".
                var name = line.Substring(0, index).Trim();
                // Trim('"') removes every leading and trailing quote, so "a b" in quotes becomes a
                // b, while quotes inside the value stay.
                var value = line.Substring(index + 1).Trim().Trim('"');
                // Within one record, a repeated key keeps its first value.
                if (!record.ContainsKey(name))
                {
                    record[name] = value;
                }
            }

            // The last record is kept even when the file has no blank line at its end.
            if (record.Count > 0)
            {
                records.Add(record);
            }
            return records;
        }

        public static IDictionary<string, string> Read(string path, char separator)
        {
            var merged = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var record in ReadRecords(path, separator))
            {
                foreach (var pair in record)
                {
                    // The first record wins across records: {a=1} followed by {a=2, b=3} gives a=1
                    // and b=3.
                    if (!merged.ContainsKey(pair.Key))
                    {
                        merged[pair.Key] = pair.Value;
                    }
                }
            }
            return merged;
        }
    }
}
