using System.Collections;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Windows.Data.Criterias;
using Lantedor.Sentinel.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Utils;
using System.Xml.Serialization;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Abstract base class of enumeration based criteria, useful for persisting them in a non generic way
    /// </summary>
    public abstract class EnumCriteriaBase : Criteria
    {
        /// <summary>
        /// When overriden in a derived class, gets the list of items contained in this criteria.
        /// </summary>
        [XmlIgnore]
        public abstract IList ItemsList { get; }

        /// <summary>
        /// Protected constructor for serialization
        /// </summary>
        protected EnumCriteriaBase()
        {
        }

        /// <summary>
        /// Add an item (enum) to the collection
        /// </summary>
        /// <param name="item"></param>
        public abstract void AddItem(object item);

        /// <summary>
        /// Remove an item (enum) from the collection
        /// </summary>
        /// <param name="item"></param>
        public abstract void RemoveItem(object item);
    }
}
