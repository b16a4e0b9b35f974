// Stand-in for the host's description of a custom action type (registered by a plug-in).
using System;
using System.Globalization;

namespace Lantedor.Synergis.Routables.Actions
{
    public interface ICustomActionTypeDescriptor
    {
        Guid CustomActionType { get; }
        string GetTypeName(CultureInfo culture);

        /// <summary>The file-cache Guid of the type's icon.</summary>
        Guid GetIconGuid();

        /// <summary>Whether the server, rather than the client, carries the action out.</summary>
        bool HandleByServer { get; }
    }
}
