/*
 * Builds the tree node label that describes one routed action. The constructor stores the action,
 * the owning entity and the action ID. It then resolves each recipient GUID through the datastore
 * proxy's entity manager to a display name, and uses an action description when none resolve. The
 * label joins the localized action name, the recipient list in parentheses, a lowercased localized
 * string and the localized event name. The static constructor registers a default style that is
 * derived from the application's TreeViewItem style.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Windows.Controls;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior;

namespace Lantedor.Platform.Windows.Controls.DrillDown
{
    /// <summary>
    /// Represents an item in the drill down treeview
    /// </summary>
    public class ActionDrillDownTreeNode : DrillDownTreeNode
    {
        #region Properties
        /// <summary>
        /// Gets action
        /// </summary>
        public RoutableAction Action { get; private set; }

        /// <summary>
        /// Always returns true, whatever the action or entity.
        /// </summary>
        public override bool CanNavigateTo
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets entity
        /// </summary>
        public IBOEntity Entity { get; private set; }

        /// <summary>
        /// Gets id
        /// </summary>
        public int Id { get; private set; }
        #endregion
        #region Ctor
        /// <summary>
        /// Runs once, before the type is first used. It keys a style based on the application-wide
        /// TreeViewItem style to this type. If that base style is missing, nothing is registered.
        /// </summary>
        static ActionDrillDownTreeNode()
        {
            Style baseStyle = Application.Current.Resources[typeof(TreeViewItem)] as Style;
            if (baseStyle != null)
            {
                Style defaultStyle = new Style(typeof(ActionDrillDownTreeNode), baseStyle);
                Application.Current.Resources.Add(typeof(ActionDrillDownTreeNode), defaultStyle);
            }
        }

        /// <summary>
        /// actionInfo, its Action and proxy are all dereferenced, so none of them may be null.
        /// </summary>
        public ActionDrillDownTreeNode(IBOEntity entity, IActionEventInfo actionInfo, IDatastoreProxy proxy)
            : base(true)
        {
            Action = actionInfo.Action;
            Entity = entity;
            Id = actionInfo.ID;

            // Uses the source event's name when SourceEvent is set. Otherwise the name is built
            // from the source's event type.
            string eName = TLanguage.GetString(Action.SourceEvent?.EventName ?? EventBuilder.GetTypeName(actionInfo.Source.EventType.EventType));
            string aName = TLanguage.GetString(Action.ActionName);

            StringBuilder recipientNames = new StringBuilder();
            // GUIDs that the entity manager cannot resolve (null) are skipped. The separator is
            // added only after the first name, so two recipients A and B give "A, B".
            foreach (Guid guid in Action.AllRecipients)
            {
                IBOEntity recipientEntity = proxy.EntityManager.GetEntity<IBOEntity>(guid);
                if (recipientEntity != null)
                {
                    recipientNames.Append(recipientNames.Length == 0 ? recipientEntity.Name : $", {recipientEntity.Name}");
                }
            }

            // Also applies when every resolved name was blank. In that case ActionHelper supplies
            // the text shown inside the parentheses.
            if (string.IsNullOrWhiteSpace(recipientNames.ToString()))
            {
                recipientNames.Append(ActionHelper.GetActionDescription(proxy, Action));
            }

            Icon = Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Action.Icon);
            // Resulting shape: "{action name} ({recipients}) {lowercased resource 3922} {event
            // name}". Only the middle word is lowercased.
            Text = $@"{aName} ({recipientNames}) {TLanguage.GetString(3922).ToLower()} {eName}";
        }
        #endregion
    }
}
