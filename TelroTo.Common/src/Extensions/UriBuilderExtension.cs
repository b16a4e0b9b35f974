/*
 * Joins path segments on a UriBuilder and turns its path and query into a relative Uri without the
 * leading slash.
 */
using System;

namespace TelroTo.Common.Extensions
{
    public static class UriBuilderExtension
    {
        public static void AppendPath(this UriBuilder uriBuilder, string path)
        {
            if (string.IsNullOrEmpty(path)) { return; }

            // Exactly one slash joins the parts: path "/api/" plus "/v1/items" becomes
            // "/api/v1/items".
            uriBuilder.Path = uriBuilder.Path.TrimEnd('/') + "/" + path.TrimStart('/');
        }

        public static Uri RelativeUri(this UriBuilder uriBuilder)
        {
            return new Uri(uriBuilder.Uri.PathAndQuery.TrimStart(new char[] { '/' }), UriKind.Relative);
        }
    }
}
