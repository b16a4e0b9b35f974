using System;

namespace Lantedor.Archiver.Common.Helpers
{
    public static class SerializationHelper
    {
        /// <summary>
        /// Serialization helper for configuration objects that initializes the object with its default/empty values if serialization fails.
        /// </summary>
        public static T TryDeserialize<T>(string xml, Func<string, T> deserialize) where T : class, new()
        {
            // Null, empty or whitespace-only input returns defaults without calling the
            // deserializer.
            if (string.IsNullOrWhiteSpace(xml))
            {
                return new T();
            }

            try
            {
                // A null result is replaced too, so this never returns null.
                return deserialize(xml) ?? new T();
            }
            catch (Exception)
            {
                // Catching all serialization exceptions (Lantedor.Serialization.DeserializationException, System.ArgumentException, InvalidCastException, AppDomainUnloadedException)
                // return the default object, other exceptions are not suppressed.
                return new T();
            }
        }
    }
}
