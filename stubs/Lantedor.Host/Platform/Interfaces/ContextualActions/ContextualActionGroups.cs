// Stand-in for the host platform's ids of the contextual action groups. The product's ids are not in this tree: each
// id here is made from the group's name (an MD5 of "ContextualActionGroups.<name>"), distinct and stable.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Platform.Interfaces.ContextualActions
{
    public static class ContextualActionGroups
    {
        public static readonly Guid Maintenance = Named("Maintenance");

        private static Guid Named(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("ContextualActionGroups." + name)));
            }
        }
    }
}
