using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;
using Lantedor.Utils;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Used to filter the browser / ComboBox
    /// </summary>
    public class EntityBrowserFilter
    {
        /// <summary>Data source if any</summary>
        public IList<Guid> DataSource { get; set; }

        /// <summary>Text filtering if any</summary>
        public string TextFilter
        {
            get => m_textFilter;
            // Setting a GUID-shaped text also replaces DataSource with just that id, so a filter
            // can look up one entity directly. Setting other text leaves DataSource unchanged.
            set
            {
                m_textFilter = value;
                if (Utilities.IsGuid(value))
                {
                    var guid = new Guid(value);
                    DataSource = new List<Guid> { guid };
                }
            }
        }

        /// <summary>List of valid types</summary>
        public IEntityTypeCollectionData EntityTypes { get; set; }

        /// <summary>Is this a valid filter?</summary>
        public bool IsValid => DataSource != null || !string.IsNullOrEmpty(TextFilter);

        public IEnumerable<BrowserItemContext> Selection { get; set; }

        private string m_textFilter;
    }
}
