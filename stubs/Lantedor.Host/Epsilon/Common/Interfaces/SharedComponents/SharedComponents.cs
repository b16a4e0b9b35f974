// Stand-in for the host workspace's ids of the shared component kinds. The product's ids are not in this tree: each id
// here is made from the kind's name (an MD5 of "SharedComponents.<name>"), distinct and stable, and matches nothing real.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Epsilon.Common.Interfaces.SharedComponents
{
    public static class SharedComponents
    {
        public static readonly Guid MappingEngine = Named("MappingEngine");

        private static Guid Named(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("SharedComponents." + name)));
            }
        }

        public static readonly Guid PatternPopup = Named("PatternPopup");

        public static readonly Guid TileCanvas = Named("TileCanvas");

        public static readonly Guid PropertiesPane = Named("PropertiesPane");
    }
}
