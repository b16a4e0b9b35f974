/*
 * Builds a tree node that gathers the system's custom events under one heading, adding one child
 * event node per custom event whose supported entity type passes the given filter. The node's
 * text, icon and priority are set first; the children are then read from the system configuration
 * reached through the proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Config;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Sentinel.Common.Config;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;

namespace Lantedor.Synergis.Windows.Data.Events
{
    /// <summary>
    /// CustomEventsTreeNode class.
    /// </summary>
    public sealed class CustomEventsTreeNode : ItemTreeNode
    {
        public CustomEventsTreeNode(Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy,
                                    IList<EntityType> entityTypes)
        {
            Text = TLanguage.GetString(1558);
            Icon = Sentinel.Resources.ImageProvider.GetImageSource(Images.SmallImage.CustomEvent);
            Priority = 4;

            var sc = proxy.EntityManager.SystemConfiguration;
            // Without a system configuration the node keeps no children.
            if(sc != null)
            {
                foreach (var customEvent in sc.CustomEvents)
                {
                    // A null entityTypes list turns the filter off, so every custom event becomes
                    // a child; an empty list admits none.
                    if (entityTypes == null 
                        ||entityTypes.Contains(customEvent.SupportedEntityType))
                    {
                        var node = new EventTreeNode(customEvent, this);
                        node.Icon = Sentinel.Resources.ImageProvider.GetImageSource(Images.SmallImage.CustomEvent);
                        m_items.Add(node);
                    }
                }
            }
        }
        /// <summary>
        /// Unfiltered form: passes null so every custom event is listed.
        /// </summary>
        public CustomEventsTreeNode(Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy)
            : this(proxy, null)
        { }
    }
}
