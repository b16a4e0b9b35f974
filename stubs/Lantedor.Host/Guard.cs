// Stand-in for the host platform's argument guard.
using System;

namespace Lantedor
{
    public static class Guard
    {
        public static void ArgumentNotNull(object argument, string name)
        {
            if (argument == null)
                throw new ArgumentNullException(name);
        }
    }
}
