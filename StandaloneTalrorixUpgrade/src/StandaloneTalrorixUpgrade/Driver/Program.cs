/*
 * Sends one firmware file to a list of units read from a text file, then prints one result line
 * per unit. Main checks the arguments and reads the units through readUnits. It passes the whole
 * array and the firmware path to parallelSendFirmware and reads its results by the same index as
 * the units array.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;

namespace StandaloneTalrorixUpgrade.Driver
{
    internal static class Program
    {
        internal const string Usage =
            "Usage: StandaloneTalrorixUpgrade <firmware file> <units file>\r\n" +
            "  units file: one unit a line, \"<base url> <user> <password>\" (e.g. https://unit-1.example admin secret);\r\n" +
            "  blank lines and lines starting with # are skipped.";

        /// <summary>The units of a units file, as (base url, user, password).</summary>
        internal static Tuple<string, string, string>[] readUnits(string unitsFile)
        {
            return File.ReadAllLines(unitsFile)
                .Select(line => line.Trim())
                .Where(line => line.Length > 0 && !line.StartsWith("#"))
                .Select(line => line.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries))
                .Select(fields =>
                {
                    // A line with fewer than three fields throws FormatException, which Main turns
                    // into exit code 2.
                    if (fields.Length < 3)
                    {
                        throw new FormatException("A unit line needs a base url, a user and a password: " + string.Join(" ", fields));
                    }
                    return Tuple.Create(fields[0].TrimEnd('/'), fields[1], fields[2]);
                })
                .ToArray();
        }

        /// <summary>Pushes the firmware to every unit; 0 when all took it, 1 when one did not, 2 on a bad command line.</summary>
        [EntryPoint]
        internal static int Main(string[] argv)
        {
            // Runs the start-up code first: the certificate check is in place before any request.
            RuntimeHelpers.RunClassConstructor(typeof(Talrorix).TypeHandle);

            if (argv.Length != 2)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            var fileName = argv[0];
            Tuple<string, string, string>[] units;
            try
            {
                // The firmware file is checked before the units file is read.
                if (!File.Exists(fileName))
                {
                    throw new FileNotFoundException("No firmware file " + fileName);
                }
                units = readUnits(argv[1]);
            }
            catch (Exception ex) when (ex is IOException || ex is FormatException || ex is UnauthorizedAccessException)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }

            Console.WriteLine("Sending {0} to {1} unit(s)", Path.GetFileName(fileName), units.Length);
            // Result blocks until every send has finished.
            var results = Lantedor.Talrorix.Internals.parallelSendFirmware(units, fileName).Result;
            for (var i = 0; i < units.Length; i++)
            {
                Console.WriteLine("{0}: {1}", units[i].Item1, results[i] ? "updated" : "failed");
            }
            // With an empty units file, All returns true, so the exit code is 0.
            return results.All(updated => updated) ? 0 : 1;
        }
    }
}
