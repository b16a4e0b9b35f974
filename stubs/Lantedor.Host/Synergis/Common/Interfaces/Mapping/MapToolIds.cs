// Stand-in for the host platform's ids of the map drawing tools (Lantedor.Synergis.Common.Interfaces.Mapping.MapToolIds); each id is derived from the tool's name.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Synergis.Common.Interfaces.Mapping
{
    public static class MapToolIds
    {
        public static Guid MapPolygonTool { get; } = FromName("MapPolygonTool");

        public static Guid MapCircleTool { get; } = FromName("MapCircleTool");

        private static Guid FromName(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
            }
        }
    }
}
