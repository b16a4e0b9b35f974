// Stand-in for the host platform's configuration manager. No configuration files exist here: every
// section is built from the DefaultValue of its [ConfigurationProperty] attributes.
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Reflection;
using Lantedor.Configuration.Core;

namespace Lantedor.Configuration
{
    public class GlobalConfigurationManager
    {
        private readonly ConcurrentDictionary<string, object> m_containers = new ConcurrentDictionary<string, object>();

        public static GlobalConfigurationManager Instance { get; } = new GlobalConfigurationManager();

        /// <summary>The section of type T from the configuration file named <paramref name="fileName"/>.</summary>
        public static T GetConfigurationSection<T>(string fileName) where T : class
            => Instance.GetSectionContainer<T>(fileName).Section;

        public SectionContainer<T> GetSectionContainer<T>(string fileName) where T : class
            => (SectionContainer<T>)m_containers.GetOrAdd(fileName + "|" + typeof(T).FullName, _ => new SectionContainer<T>(fileName, CreateWithDefaults<T>()));

        /// <summary>Replaces the section named <paramref name="fileName"/>; its container raises Changed.</summary>
        public void SetConfigurationSection<T>(string fileName, T section) where T : class
            => GetSectionContainer<T>(fileName).Update(section);

        /// <summary>The section of type T from the running program's own configuration file.</summary>
        public T GetExeConfigurationSection<T>() where T : class
            => GetSectionContainer<T>(System.IO.Path.GetFileName(Assembly.GetEntryAssembly()?.Location ?? AppDomain.CurrentDomain.FriendlyName) + ".config").Section;

        internal static T CreateWithDefaults<T>() where T : class
        {
            var section = (T)Activator.CreateInstance(typeof(T), true);
            foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var attribute = property.GetCustomAttribute<ConfigurationPropertyAttribute>();
                if (attribute?.DefaultValue == null || !property.CanWrite)
                    continue;
                property.SetValue(section, Convert(attribute.DefaultValue, property.PropertyType));
            }
            return section;
        }

        private static object Convert(object value, Type type)
        {
            if (type.IsInstanceOfType(value))
                return value;
            if (value is string text)
                return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
            if (type.IsEnum)
                return Enum.ToObject(type, value);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
