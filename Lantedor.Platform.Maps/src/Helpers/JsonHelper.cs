namespace Lantedor.Platform.Maps.Helpers
{
    using Newtonsoft.Json.Linq;
    using Lantedor.Mapping.Interface.Layers;

    /// <summary>
    /// Extension methods for <see cref="JObject"/>
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// Extension method to add "?f=json" to the string
        /// </summary>
        /// <param name="value">The value.</param>
        public static string GetJson(this string value)
        {
            if (value != null)
            {
                // The query string is appended as is, so a value that already has a query ends up
                // with two "?" parts.
                value += "?f=json";
            }

            return value;
        }

        /// <summary>
        /// Gets the folders.
        /// </summary>
        /// <param name="value">The value.</param>
        public static JToken GetFolders(this JObject value)
        {
            // A null object gives null here, not an empty token.
            return value?["folders"];
        }

        /// <summary>
        /// Gets the services.
        /// </summary>
        /// <param name="value">The value.</param>
        public static JToken GetServices(this JObject value)
        {
            return value?["services"];
        }

        /// <summary>
        /// Gets the type string.
        /// </summary>
        /// <param name="value">The value.</param>
        public static string Type(this JToken value)
        {
            // A null token gives an empty string, while a missing "type" key gives null.
            return value != null ? (string)value["type"] : string.Empty;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <param name="value">The value.</param>
        public static string Name(this JToken value)
        {
            // Same contract as Type: empty string for a null token, null for a missing "name" key.
            return value != null ? (string)value["name"] : string.Empty;
        }

        /// <summary>
        /// Determines whether this instance is tiled map server.
        /// </summary>
        /// <param name="value">The value.</param>
        public static bool IsTiledMapServer(this JObject value)
        {
            // Only the presence of the key matters; its contents are not checked.
            return value?["tileInfo"] != null;
        }

        /// <summary>
        /// Determines whether this instance is map server.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        ///   <c>true</c> if the specified value is map server; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsMapServer(this string value)
        {
            // Comparison ignores case, so "MapServer" and "MAPSERVER" both match.
            return Lantedor.StringExtensions.EqualsIgnoreCase(value, "mapserver");
        }

        /// <summary>
        /// Determines whether the layer has parent.
        /// </summary>
        /// <param name="value">The value.</param>
        public static bool HasParent(this ICustomMapLayer value)
        {
            // Both null and "-1" mean the layer is top level.
            return value.ParentLayerId != null && value.ParentLayerId != "-1";
        }
    }
}
