using System;
using System.Reflection;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Sorts an extension's capabilities (in the media player's terms) into one of the player's capability
    /// families (<typeparamref name="T"/>): each member held by the source sets the family's member of the same name.
    /// </summary>
    internal static class ExtensionCapabilityConverter
    {
        public static T Convert<T>(Enum extensionCapabilities)
            where T : struct, Enum
        {
            long result = 0;
            foreach (var field in extensionCapabilities.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (EnumerationMatch.Contains(extensionCapabilities, (Enum)field.GetValue(null)) && Enum.IsDefined(typeof(T), field.Name))
                    result |= System.Convert.ToInt64(Enum.Parse(typeof(T), field.Name));
            }
            return (T)Enum.ToObject(typeof(T), result);
        }
    }
}
