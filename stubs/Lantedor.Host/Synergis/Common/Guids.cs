// Stand-in for the host platform's well-known entity ids. The product's ids are not in this tree: each id here is
// made from its name (an MD5 of "Guids.<name>"), distinct and stable, and matches nothing real.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Synergis.Common
{
    public static class Guids
    {
        /// <summary>The system configuration entity.</summary>
        public static readonly Guid SystemConfiguration = Named("SystemConfiguration");

        private static Guid Named(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("Guids." + name)));
            }
        }
    }
}
