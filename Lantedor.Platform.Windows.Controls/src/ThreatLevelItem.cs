using System.Windows;
using System.Windows.Media;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Provide a wrapper on Access Control ThreatLevel entity.
    /// </summary>
    public class ThreatLevelItem : EntityItem, Synergis.Common.Interfaces.Entities.IThreatLevelItem
    {
        /// <summary>
        /// Defines the Color dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            "Color",
            typeof(SolidColorBrush),
            typeof(ThreatLevelItem),
            new PropertyMetadata(null));

        /// <summary>
        /// Gets the color for the threat level.
        /// </summary>
        public SolidColorBrush Color
        {
            get { return (SolidColorBrush)GetValue(ColorProperty); }
            private set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Gets the threat level.
        /// </summary>
        public int Level { get; private set; }

        /// <summary>
        /// Represents an empty item.
        /// </summary>
        public static readonly ThreatLevelItem Empty = new ThreatLevelItem
        {
            Name = TLanguage.GetString(570),
            Color = Brushes.Transparent,
        };

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="proxy">Proxy to use to load the ThreatLevel.</param>
        /// <param name="entity">Entity identifier.</param>
        public ThreatLevelItem(IDatastoreProxy proxy, System.Guid entity) : base(proxy, entity)
        {
            // Color and Level are set only when the loaded entity is a threat level; otherwise
            // Color stays null and Level stays 0.
            IBOThreatLevel threatLevel = m_boEntity as IBOThreatLevel;
            if (threatLevel != null)
            {
                try
                {
                    // The stored colour string goes through the WPF converter, which accepts named
                    // colours and hex forms such as "#FF0000".
                    if (System.Windows.Media.ColorConverter.ConvertFromString(threatLevel.Color) is System.Windows.Media.Color color)
                    {
                        Color = new SolidColorBrush(color);
                    }
                }
                catch (System.FormatException)
                {
                    // ignored
                }

                Level = threatLevel.Level;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private ThreatLevelItem()
        {
        }
    }
}
