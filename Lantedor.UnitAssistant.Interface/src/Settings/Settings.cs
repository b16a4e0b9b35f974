/*
 * Base for the settings categories: it stores every setting as text in one dictionary keyed by
 * name and gives derived classes typed read and write helpers. The helpers take the key from
 * CallerMemberName, so a property calling them without a name reads and writes the entry named
 * after itself. Reads parse the text every time and return null when the key is missing or parsing
 * fails. Writes go through UnitAssistantSettingsHelper validation, except for SetValues.
 */
namespace Lantedor.UnitAssistant.Interface.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Lantedor.Platform.Common;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// Base class for settings.
    /// </summary>
    public class Settings : IAuditable
    {
        /// <summary>
        /// A dictionary of settings associated to their value.
        /// </summary>
        private readonly Dictionary<string, string> m_settingsList;

        public Settings(Dictionary<string, string> settingsList)
        {
            // Keeps the caller's dictionary by reference, so instances built over the same
            // dictionary, as SecuritySettings does with its CertificateManagementSettings, see
            // each other's writes.
            m_settingsList = settingsList;
        }

        protected bool ContainsKey(string memberName)
        {
            return m_settingsList.ContainsKey(memberName);
        }

        protected string GetValue([CallerMemberName]string memberName = null)
        {
            // TryGetValue leaves value null when the key is absent, and that null is returned.
            m_settingsList.TryGetValue(memberName, out var value);
            return value;
        }

        protected bool? GetBooleanValue([CallerMemberName]string memberName = null)
        {
            if (ContainsKey(memberName) && bool.TryParse(m_settingsList[memberName], out var value))
            {
                return value;
            }

            return null;
        }

        protected int? GetIntegerValue([CallerMemberName]string memberName = null)
        {
            if (ContainsKey(memberName) && int.TryParse(m_settingsList[memberName], out var value))
            {
                return value;
            }

            return null;
        }

        protected TimeSpan? GetTimeSpanValue([CallerMemberName]string memberName = null)
        {
            if (ContainsKey(memberName) && TimeSpan.TryParse(m_settingsList[memberName], out var value))
            {
                return value;
            }

            return null;
        }

        protected GregorianDuration? GetGregorianDurationValue([CallerMemberName]string memberName = null)
        {
            if (ContainsKey(memberName) && GregorianDuration.TryParse(m_settingsList[memberName], out var value))
            {
                return value;
            }

            return null;
        }

        protected IReadOnlyCollection<string> GetValues([CallerMemberName]string memberName = null)
        {
            // Undoes SetValues by splitting on Environment.NewLine and dropping empty pieces, so a
            // trailing newline or blank line adds no entry.
            return ContainsKey(memberName) ? m_settingsList[memberName].Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries) : null;
        }

        protected void SetValues(IReadOnlyCollection<string> values, [CallerMemberName]string memberName = null)
        {
            if (values != null)
            {
                // Null leaves the entry untouched; ["x", "y"] is stored as x, a newline, then y.
                m_settingsList[memberName] = String.Join(Environment.NewLine, values);
            }
        }

        protected void SetValue(string value, [CallerMemberName]string memberName = null)
        {
            // Invalid text leaves any previous value in place instead of clearing it.
            if (UnitAssistantSettingsHelper.IsValueValid(value))
            {
                m_settingsList[memberName] = value;
            }
        }

        protected void SetValue(string value, Type memberType, [CallerMemberName]string memberName = null)
        {
            // Same as above, except the check also receives the expected type.
            if (UnitAssistantSettingsHelper.IsValueValid(value, memberType))
            {
                m_settingsList[memberName] = value;
            }
        }
    }
}
