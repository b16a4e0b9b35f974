using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.Platform.Common.Core.Actions;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Criteria used by the action selector filter
    /// </summary>
    public class ActionCriteria : Criteria
    {
        /// <summary>
        /// List of selected actions.
        /// </summary>
        [XmlIgnore]
        public List<ActionFilterItem> SelectedActions { get; set; }

        /// <summary>
        /// List of actions type guid.
        /// </summary>
        [XmlIgnore]
        public List<Guid> SelectedActionsGuids => SelectedActions?.Select(x => x.Type.ConvertToGuid()).ToList() ?? new List<Guid>();
    }
}
