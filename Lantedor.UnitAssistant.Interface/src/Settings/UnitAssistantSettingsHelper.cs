/*
 * Static checks on raw setting strings, plus helpers for finding properties by name and comparing
 * settings dictionaries.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Lantedor.UnitAssistant.Interface.Exceptions;

namespace Lantedor.UnitAssistant.Interface.Settings
{
    public static class UnitAssistantSettingsHelper
    {
        /// <summary>
        /// Returns true if the given value is valid, false otherwise.
        /// </summary>
        /// <param name="value">The value to check</param>
        /// <param name="memberType">The type of the property containing the value.</param>
        public static bool IsValueValid(string value, Type memberType)
        {
            Guard.ArgumentNotNull(memberType, nameof(memberType));
            if (IsValueValid(value))
            {
                // Non-string types must also convert with their TypeDescriptor converter; any
                // exception means invalid, for example "abc" for an int.
                if (memberType != typeof(string))
                {
                    try
                    {
                        TypeDescriptor.GetConverter(memberType).ConvertFromString(value);
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if the given value is valid, false otherwise.
        /// </summary>
        /// <param name="value">The value to check</param>
        public static bool IsValueValid(string value)
        {
            // Rejects null and the literal text "null"; any other text passes unless it parses as
            // a negative number or negative TimeSpan.
            if (value == null || value == "null")
            {
                return false;
            }
            
            var isValid = true;

            // The double parse runs first, so "5" is checked as a number rather than as a
            // TimeSpan, while "-00:00:01" fails it and is then rejected as a negative TimeSpan.
            if (double.TryParse(value, out var doubleValue))
            {
                isValid = doubleValue >= 0;
            }
            else if (TimeSpan.TryParse(value, out var timeSpan))
            {
                isValid = timeSpan >= TimeSpan.Zero;
            }

            return isValid;
        }

        /// <summary>
        /// Matches public properties by exact, case-sensitive name and returns null when none
        /// matches.
        /// </summary>
        public static PropertyInfo GetMatchingPropertyInfo(Type type, string name)
        {
            var propertyInfos = type.GetProperties();
            return propertyInfos.FirstOrDefault(pi => pi.Name == name);
        }

        public static bool AreEquivalent(System.Collections.Generic.Dictionary<string, string> currentSettings, System.Collections.Generic.Dictionary<string, string> otherSettings)
        {
            // Keys are unique, so equal counts plus no pair of currentSettings missing from
            // otherSettings means identical pair sets, in any order.
            return currentSettings.Count == otherSettings.Count && !currentSettings.Except(otherSettings).Any();
        }
    }
}
