// Stand-in for the host workspace's command ids. The product's ids are not in this tree: each id here is made from the
// command's name (an MD5 of "WorkspaceCommands.<name>"), distinct and stable, and matches nothing real.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Epsilon.Common.Interfaces.Commands
{
    public static class WorkspaceCommands
    {
        public static readonly Guid DisplayContent = Named("DisplayContent");

        private static Guid Named(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("WorkspaceCommands." + name)));
            }
        }
    }
}
