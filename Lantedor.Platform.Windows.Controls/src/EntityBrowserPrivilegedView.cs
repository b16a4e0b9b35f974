using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Browser that derives from this will be able to filter the items by privileges
    /// </summary>
    public abstract class EntityBrowserPrivilegedView : EntityBrowserHierarchicalView
    {
        #region Fields
        private readonly List<Privilege> m_privileges = new List<Privilege>();
        #endregion

        #region Public Methods
        /// <summary>
        /// Restricts the selectable items to those on which the logged on user has one of the given privileges
        /// </summary>
        /// <param name="privileges">All privileges in an array. If the array is null or empty, privileges are cleared</param>
        public void ApplyPrivilegeOnSelectableItems(params Privilege[] privileges)
        {
            Guard.NotNull(Proxy, nameof(Proxy));

            // Each call replaces the previous privilege set rather than adding to it.
            m_privileges.Clear();
            if (privileges != null && privileges.Length > 0)
            {
                // Privilege.None is dropped so it never makes an item selectable.
                m_privileges.AddRange(privileges.Where(x => x != Privilege.None));
            }
            // Existing items are re-evaluated at once so the new restriction applies without a
            // refresh; checkability follows selectability.
            if (Presenter != null)
            {
                foreach (var item in Items)
                {
                    item.IsSelectable = IsSelectable(item);
                    item.IsCheckable = item.IsSelectable;
                }
            }
        }

        /// <summary>
        /// Return True or false if a window item can be selected
        /// </summary>
        public override bool IsSelectable(BrowserItem item)
        {
            var selectable = true;

            // Items without an entity skip the privilege check and fall to the base rules.
            if (m_privileges.Any() && item.Entity != null)
            {
                selectable = false;
                
                foreach (var privilege in m_privileges)
                {
                    if (item.Entity.LoggedOnUserHasPrivilege(privilege))
                    {
                        selectable = true;
                        break;
                    }
                }
            }

            return selectable && base.IsSelectable(item);
        }
        #endregion
    }
}
