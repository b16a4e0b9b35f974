/*
 * Fills a fresh arguments object from a sequence of command line tokens by reflection. Parse
 * creates the instance, gets its attribute-bound options from ArgumentAttributeFinder and hands
 * both to ProcessArguments. ProcessArguments walks the tokens once while remembering at most one
 * option that is still waiting for its value. Switches are set to true at once, value options take
 * the next token as a raw string, and tokens seen before the first option go to every option
 * marked as default.
 */
using TelroTo.Common.Attributes;
using TelroTo.Common.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// Provide parsing capability for any <see cref="Arguments"/> object.
    /// </summary>
    public class ArgumentsParser<TArguments>
        where TArguments : Arguments, new()
    {
        /// <summary>
        /// Parse the provided command line arguments to populate the given <see cref="TArguments"/> instance.
        /// </summary>
        /// <returns> The post-parsed <see cref="TArguments"/> instance with the data extracted from the arguments list.</returns>
        public TArguments Parse(IEnumerable<string> arguments)
        {
            TArguments objectOwner = new TArguments();
            List<ArgumentPairedOptions> availableOptions = ArgumentAttributeFinder.GetArguments(objectOwner.GetType());
            ProcessArguments(arguments, availableOptions, objectOwner);
            return objectOwner;
        }

        private static void AddValueToDefaultOptions(string value, IEnumerable<ArgumentPairedOptions> options, TArguments objectOwner)
        {
            foreach (ArgumentPairedOptions option in options)
            {
                if (!option.Argument.IsDefault)
                {
                    continue;
                }

                if (IsPropertyIEnumerable(option.BoundProperty))
                {
                    // A default collection must already be created by the arguments class and must
                    // implement IList; a null one stops parsing with InvalidOperationException.
                    var values = (IList)option.BoundProperty.GetValue(objectOwner, null);
                    if (values == null)
                    {
                        throw new InvalidOperationException(CommonResources.STE_REQUIRE_I_ENUMERABLE_INITIALIZED_EXCEPTION);
                    }

                    values.Add(value);
                    continue;
                }

                // A scalar default is overwritten by each positional token, so the last one before
                // the first option wins.
                option.BoundProperty.SetValue(objectOwner, value, null);
            }
        }

        private static void AddValueToOption(ArgumentPairedOptions currentOption, string argument, TArguments objectOwner)
        {
            // The token is stored as a string with no conversion, so the bound property must
            // accept a string value.
            currentOption.BoundProperty.SetValue(objectOwner, argument, null);
        }

        private static bool ExpectValue(ArgumentPairedOptions? option, TArguments objectOwner)
        {
            if (!option.HasValue)
            {
                return false;
            }

            if (!option.Value.Argument.RequiredValue)
            {
                return false;
            }

            // An option whose property already holds a value, such as a non-null initial default,
            // is not treated as waiting. A following token that starts with - or / is then read as
            // a new option rather than as its value.
            if (option.Value.BoundProperty.GetValue(objectOwner, null) != null)
            {
                return false;
            }

            return true;
        }

        private static ArgumentPairedOptions? FindOption(string argument, IEnumerable<ArgumentPairedOptions> availableOptions)
        {
            foreach (ArgumentPairedOptions option in availableOptions)
            {
                // The first character is dropped as the prefix and the rest must equal one of the
                // names exactly, so --out is looked up as -out; the first matching option in the
                // list wins.
                if (option.Argument.Names.Contains(argument.Substring(1)))
                {
                    return option;
                }
            }

            return null;
        }

        private static bool IsOption(string argument)
        {
            return argument.StartsWith("-") || argument.StartsWith("/");
        }

        private static bool IsPropertyIEnumerable(PropertyInfo property)
        {
            return property.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(property.PropertyType);
        }

        private static void ProcessArguments(IEnumerable<string> args, List<ArgumentPairedOptions> pairedOptions, TArguments objectOwner)
        {
            // The option waiting for its value, or null when none is pending.
            ArgumentPairedOptions? argument = null;
            // Stays true only until the first option token; after that, positional tokens no
            // longer go to default options.
            var defaultOption = true;
            var anyDefault = pairedOptions.Any(option => option.Argument.IsDefault);
            // Trace for the tokens in.txt -v -o out.txt extra, with a default list, a switch v and
            // a value option o: in.txt goes to the list, -v sets the switch, out.txt fills o, and
            // extra matches no branch and is dropped.
            foreach (var cmdArg in args)
            {
                // While an option still needs its value, the next token is taken as that value
                // even if it starts with - or /.
                if (!ExpectValue(argument, objectOwner) && IsOption(cmdArg))
                {
                    defaultOption = false;
                    // An unknown option leaves argument null, so the token after it falls through
                    // and is ignored.
                    argument = FindOption(cmdArg, pairedOptions);

                    if (argument.HasValue && !argument.Value.Argument.RequiredValue)
                    {
                        TurnSwitchOn(argument.Value.BoundProperty, objectOwner);
                        argument = null;
                    }

                    continue;
                }

                if (argument.HasValue)
                {
                    AddValueToOption(argument.Value, cmdArg, objectOwner);
                    argument = null;
                    continue;
                }

                // A token that reaches this point with no pending option, after an option has been
                // seen or when no default option exists, is silently ignored.
                if (defaultOption && anyDefault)
                {
                    AddValueToDefaultOptions(cmdArg, pairedOptions, objectOwner);
                    continue;
                }
            }
        }

        private static void TurnSwitchOn(PropertyInfo boundProperty, TArguments objectOwner)
        {
            // Options that take no value must be bool properties, since true is stored without
            // conversion.
            boundProperty.SetValue(objectOwner, true, null);
        }
    }
}
