// Stand-in for the host's description of a custom action type (Lantedor.Synergis.Routables.Actions.CustomActionTypeDescriptor), as a plug-in registers it.
using System;
using System.Globalization;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public class CustomActionTypeDescriptor : ICustomActionTypeDescriptor
    {
        private readonly string m_name;
        private readonly Guid m_icon;
        private readonly Privilege m_privilege;

        public CustomActionTypeDescriptor(Guid customActionType, string name, Guid icon, bool handleByServer, Privilege privilege)
        {
            CustomActionType = customActionType;
            m_name = name;
            m_icon = icon;
            HandleByServer = handleByServer;
            m_privilege = privilege;
        }

        public Guid CustomActionType { get; }

        /// <summary>The id of the type (its custom action type).</summary>
        public Guid Id => CustomActionType;

        public bool HandleByServer { get; }

        /// <summary>The name of the type in that culture: the one name it has here.</summary>
        public string GetTypeName(CultureInfo culture) => m_name;

        public Guid GetIconGuid() => m_icon;

        /// <summary>The privilege a user needs to send actions of this type (None when none is needed).</summary>
        public void GetPrivilege(out Privilege privilege) => privilege = m_privilege;
    }
}
