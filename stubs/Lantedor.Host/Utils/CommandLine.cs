// Stand-in for the host platform's command line parser: splits a command line and sets the properties that carry
// a CommandLineOptionAttribute ("/name value", "-name value" or "/name:value"; a bool switch alone means true).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Lantedor.Windows.Data.CommandLine;

namespace Lantedor.Utils
{
    public static class CommandLine
    {
        public static string[] SplitArguments(string commandLine)
        {
            var args = new List<string>();
            if (string.IsNullOrEmpty(commandLine))
                return args.ToArray();

            var current = new StringBuilder();
            bool inQuotes = false, any = false;
            foreach (char c in commandLine)
            {
                if (c == '"') { inQuotes = !inQuotes; any = true; }
                else if (char.IsWhiteSpace(c) && !inQuotes)
                {
                    if (any) args.Add(current.ToString());
                    current.Clear();
                    any = false;
                }
                else { current.Append(c); any = true; }
            }
            if (any) args.Add(current.ToString());
            return args.ToArray();
        }

        /// <summary>Sets <paramref name="target"/>'s options from <paramref name="args"/>; unknown switches are written to <paramref name="errors"/> when given.</summary>
        public static void Process(object target, string[] args, TextWriter errors)
        {
            var options = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (var property in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                var attribute = property.GetCustomAttribute<CommandLineOptionAttribute>(true);
                if (attribute == null || !property.CanWrite)
                    continue;
                if (!string.IsNullOrEmpty(attribute.Name)) options[attribute.Name] = property;
                if (!string.IsNullOrEmpty(attribute.LongName)) options[attribute.LongName] = property;
            }

            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (arg.Length < 2 || (arg[0] != '/' && arg[0] != '-'))
                {
                    errors?.WriteLine("Unexpected argument: " + arg);
                    continue;
                }

                string name = arg.TrimStart('/', '-');
                string value = null;
                int colon = name.IndexOf(':');
                if (colon > 0)
                {
                    value = name.Substring(colon + 1);
                    name = name.Substring(0, colon);
                }

                if (!options.TryGetValue(name, out var property))
                {
                    errors?.WriteLine("Unknown option: " + arg);
                    continue;
                }

                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (value == null)
                {
                    bool nextIsValue = i + 1 < args.Length && !(args[i + 1].StartsWith("/") || args[i + 1].StartsWith("-"));
                    if (type == typeof(bool) && !(nextIsValue && bool.TryParse(args[i + 1], out _)))
                        value = "true";
                    else if (nextIsValue)
                        value = args[++i];
                    else
                    {
                        errors?.WriteLine("Missing value: " + arg);
                        continue;
                    }
                }

                object converted = type.IsEnum ? Enum.Parse(type, value, true) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                property.SetValue(target, converted);
            }
        }
    }
}
