// Stand-in for the host platform's AddAdditionalConfigurationPageEventArgs (asks plug-ins for more configuration pages of an entity).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Platform.Interfaces.UI.Pages;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public class AddAdditionalConfigurationPageEventArgs : EventArgs
    {
        public AddAdditionalConfigurationPageEventArgs(IBOEntity entity)
        {
            Entity = entity;
        }

        public IBOEntity Entity { get; }

        /// <summary>The pages the handlers add.</summary>
        public IList<IEntityConfigurationPage> Pages { get; } = new List<IEntityConfigurationPage>();
    }
}
