// Stand-in for the host platform's builder of a custom action type (a workspace component a plug-in registers).
using System;

namespace Lantedor.Platform.Interfaces.Actions
{
    public interface ICustomActionBuilder
    {
        /// <summary>The custom action type the builder serves.</summary>
        Guid CustomActionType { get; }

        /// <summary>Whether the custom action can be configured in that context.</summary>
        bool IsSupported(CustomActionContext context);
    }
}
