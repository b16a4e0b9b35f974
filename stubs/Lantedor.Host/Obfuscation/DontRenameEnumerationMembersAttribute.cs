// Stand-in for the host platform's obfuscation marker: keeps an enumeration's member names.
using System;

namespace Lantedor.Obfuscation
{
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class DontRenameEnumerationMembersAttribute : Attribute
    {
    }
}
