// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Tools.ToolIds (host platform's ids of the surface editor tools, assembly Lantedor.Windows.Controls); each id is derived from the tool's name.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Windows.Controls.SurfaceEditor.Tools
{
    public static class ToolIds
    {
        public static Guid RectangleTool { get; } = FromName("RectangleTool");

        private static Guid FromName(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
            }
        }
    }
}
