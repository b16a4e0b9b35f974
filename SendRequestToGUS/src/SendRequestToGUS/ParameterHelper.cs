/*
 * Turns command-line strings into an InstallationArguments holding an error code and an optional
 * update flag. GetArguments has SplitArguments pair recognised titles with the values after them,
 * then parses each value. Unreadable input falls back to defaults instead of throwing.
 */
using System;
using System.Collections.Generic;
using GusCommunicator;

namespace SendRequestToGUS
{
    public class ParameterHelper
    {
        private const string EXIT_CODE_ARG = "-e";
        private const string ALLOW_CHECK_FOR_UPDATES_ARG = "-u";

        public static InstallationArguments GetArguments(string[] args)
        {
            try 
            {
                var parameters = SplitArguments(args);
                // A missing title yields null, which both parsers treat as unparseable.
                var updateParameter = parameters.ContainsKey(ALLOW_CHECK_FOR_UPDATES_ARG) ? parameters[ALLOW_CHECK_FOR_UPDATES_ARG] : null;
                var exitCodeParameter = parameters.ContainsKey(EXIT_CODE_ARG) ? parameters[EXIT_CODE_ARG] : null;
                return new InstallationArguments() { InstallationError = ParseErrorCode(exitCodeParameter), CheckForUpdates = ParseBool(updateParameter) };
            }
            catch (Exception)
            {
                // Any failure gives an all-default argument object.
                return new InstallationArguments();
            }
        }

        private static Dictionary<string, string> SplitArguments(string[] args)
        {
            try
            {
                // A lone bare value is read as the update flag, so ["true"] becomes {"-u":
                // "true"}; a lone title gives an empty map.
                if (args.Length == 1 && !IsArgumentTitle(args[0]))
                {
                    return new Dictionary<string, string>() { { ALLOW_CHECK_FOR_UPDATES_ARG, args[0] } };
                }
                if (args.Length > 1)
                {
                    var record = new Dictionary<string, string>();
                    for (var i = 0; i < args.Length; i++)
                    {
                        try
                        {
                            var argumentTitle = args[i];
                            if (IsArgumentTitle(argumentTitle))
                            {
                                // Consumes the next slot even if it is another title, so ["-e",
                                // "-u", "true"] records nothing. A trailing title throws here and
                                // the catch ends the loop; a repeated title makes Add throw,
                                // keeping the first value.
                                var argumentValue = args[++i];
                                if (!IsArgumentTitle(argumentValue))
                                {
                                    record.Add(argumentTitle, argumentValue);
                                }
                            }
                        }
                        catch (Exception) 
                        { 
                        }
                    }
                    return record;
                }
            }
            catch (Exception) { }
            return new Dictionary<string, string>();
        }

        private static bool IsArgumentTitle(string argument)
        {
            // Titles match case-insensitively under the current culture.
            return argument.Equals(EXIT_CODE_ARG, StringComparison.CurrentCultureIgnoreCase) ||
                   argument.Equals(ALLOW_CHECK_FOR_UPDATES_ARG, StringComparison.CurrentCultureIgnoreCase);
        }

        private static InstallationErrorCode ParseErrorCode(string value)
        {
            InstallationErrorCode errorState;
            // Null or unparseable input leaves the enum at its zero default.
            Enum.TryParse(value, true, out errorState);
            return errorState;
        }
        private static bool? ParseBool(string value)
        {
            bool boolValue;
            if(bool.TryParse(value, out boolValue))
            {
                return boolValue;
            }
            // Null means the flag was absent or not a case-insensitive "true" or "false".
            return null;
        }
    }
}
