using System.Windows.Media;
using System.Xml.Serialization;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Stores state color information for map items.
    /// </summary>
    [XmlRoot("StateColors")]
    public class MapItemStateColor
    {
        /// <summary>
        /// Gets or sets the state in which the color must be applied.
        /// Use <see cref="EntityState"/> values cast to int to use entity states as a condition for coloring map items.
        /// Define additional specific states above 1000 to use algorithm states of camera map objects.
        /// </summary>
        [XmlElement(nameof(State))]
        public int State { get; set; }

        /// <summary>
        /// Gets or sets the color to apply when ther is a match on <see cref="State"/>.
        /// </summary>
        [XmlElement(nameof(Color))]
        public Color Color { get; set; }

        /// <summary>
        /// Gets or sets whether the object should appear or not when this condition is applied to it.
        /// </summary>
        [XmlElement(nameof(Visible))]
        public bool Visible { get; set; } = true;
    }
}
