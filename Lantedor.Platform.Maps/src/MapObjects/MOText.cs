using System;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Items;
using System.Windows.Media;
using System.Windows;
using Lantedor.Drawing;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Represents a text to placed on a map
    /// </summary>
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE118", typeof(TextSerializedData))]
    public class MOText : MOLink
    {
        /// <summary>
        /// Gets or sets the color of the border
        /// </summary>
        public Color BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the border
        /// </summary>
        public Thickness BorderThickness { get; set; }

        /// <summary>
        /// Gets or sets the id of the entity this shape is linked to
        /// </summary>
        public Guid EntityId { get; set; }

        /// <summary>
        /// Gets or sets the font family of the text
        /// </summary>
        public FontFamily FontFamily { get; set; }

        /// <summary>
        /// Gets or sets whether the font should be underlined
        /// </summary>
        public bool FontIsUnderline { get; set; }

        /// <summary>
        /// Gets or sets the font style
        /// </summary>
        public FontStyle FontStyle { get; set; }

        /// <summary>
        /// Gets or sets the font weight
        /// </summary>
        public FontWeight FontWeight { get; set; }

        /// <summary>
        /// Gets or sets the font size
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// Gets or sets the foreground color
        /// </summary>
        public Color Foreground { get; set; }

        /// <summary>
        /// True if to display a shadow behind the text.
        /// </summary>
        public bool IsShadowDisplayed { get; set; }

        /// <summary>
        /// Gets or sets the opacity of this item
        /// </summary>
        public double Opacity { get; set; }

        /// <summary>
        /// Gets or sets the text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the way text is aligned
        /// </summary>
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Gets the type of this MapObject
        /// </summary>
        public override Guid Type
        {
            // Text labels have no entity type in their MapObject attribute; only this id
            // identifies them.
            get { return EntityTypeId.Text; }
        }

        /// <summary>
        /// Instantiates the view of this map object
        /// </summary>
        /// <returns>The view of this map object</returns>
        public override IMapObjectView CreateView()
        {
            // Each call returns a new text view bound to this item.
            return new TextItem(this);
        }

        /// <summary>
        /// Fill the most-derived instance with data from its serialized form.
        /// </summary>
        /// <param name="proxy">Proxy where to save the map object.</param>
        /// <param name="mapId">Identifier of the map when saving map objects.</param>
        /// <param name="data">
        /// The serialized data for the derived item
        /// </param>
        protected override void FillWithSerializedData(Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            // The link fill runs first, which stores the pending links before the text fields are
            // read.
            base.FillWithSerializedData(proxy, mapId, data);

            var textSerializedData = data as TextSerializedData;
            if (textSerializedData != null)
            {
                Background = textSerializedData.Background.FromArgb();
                BorderColor = textSerializedData.BorderColor.FromArgb();
                BorderThickness = textSerializedData.BorderThickness;
                // FontFamily is built from the saved string. A missing FontFamily element leaves
                // that string null.
                FontFamily = textSerializedData.FontFamily != null ? new FontFamily(textSerializedData.FontFamily) : null;
                FontSize = textSerializedData.FontSize;
                // Only italic and normal survive a reload; any other font style reads back as
                // normal.
                FontStyle = textSerializedData.FontIsItalic ? FontStyles.Italic : FontStyles.Normal;
                // Only bold and normal survive a reload; any other weight reads back as normal.
                FontWeight = textSerializedData.FontIsBold ? FontWeights.Bold : FontWeights.Normal;
                Foreground = textSerializedData.Foreground;
                Opacity = textSerializedData.Opacity;
                Text = textSerializedData.Text;
                TextAlignment = textSerializedData.TextAlignment;
                // Any saved decoration with an underline location reads back as underlined; no
                // decoration means not underlined.
                FontIsUnderline = (textSerializedData.TextDecorations?.Location == TextDecorationLocation.Underline);
                EntityId = textSerializedData.Entity;
                StateColors = textSerializedData.StateColors?.OfType<IStateColor>().ToList();
                // The value comes from the IsShadowDisplaywed element; that element name must stay
                // as written to read existing files.
                IsShadowDisplayed = textSerializedData.IsShadowDisplayed;
            }
        }

        /// <summary>
        /// Serialized data when saving / loading a text.
        /// </summary>
        [XmlRoot("TextItem")]
        public sealed class TextSerializedData : LinkSerializedData
        {
            /// <summary>
            /// Gets or sets the color of the border
            /// </summary>
            [XmlElement("BorderColor")]
            public int BorderColor { get; set; }

            /// <summary>
            /// Gets or sets the thickness of the border
            /// </summary>
            [XmlElement("BorderThickness")]
            public Thickness BorderThickness { get; set; }

            /// <summary>
            /// Gets or sets the id of the entity this shape is linked to
            /// </summary>
            [XmlElement("Entity")]
            public Guid Entity { get; set; }

            /// <summary>
            /// Gets or sets the font family of the text
            /// </summary>
            [XmlElement("FontFamily")]
            public string FontFamily { get; set; }

            /// <summary>
            /// Gets or sets whether this font is bold
            /// </summary>
            [XmlElement("FontIsBold")]
            public bool FontIsBold { get; set; }

            /// <summary>
            /// Gets or sets whether this font is italic
            /// </summary>
            [XmlElement("FontIsItalic")]
            public bool FontIsItalic { get; set; }

            /// <summary>
            /// Gets or sets the font size
            /// </summary>
            [XmlElement("FontSize")]
            public double FontSize { get; set; }

            /// <summary>
            /// Gets or sets the foreground color
            /// </summary>
            [XmlElement("Foreground")]
            public Color Foreground { get; set; }

            /// <summary>
            /// Whether to show a shadow behind the text.
            /// </summary>
            [XmlElement("IsShadowDisplaywed")]
            public bool IsShadowDisplayed { get; set; }

            /// <summary>
            /// Gets or sets the opacity of this item
            /// </summary>
            [XmlElement("Opacity")]
            public double Opacity { get; set; }

            /// <summary>
            /// Gets or sets the text
            /// </summary>
            [XmlElement("Text")]
            public string Text { get; set; }

            /// <summary>
            /// Gets or sets the way text is aligned
            /// </summary>
            [XmlElement("TextAlignment")]
            public TextAlignment TextAlignment { get; set; }

            /// <summary>
            /// Gets or sets the text decorations
            /// </summary>
            [XmlElement("TextDecorations")]
            public TextDecorationXml TextDecorations { get; set; }
            
            /// <summary>
            /// Default initializer for serialization
            /// </summary>
            public TextSerializedData()
            {
            }

            /// <summary>
            /// Initializes serialized data from a text
            /// </summary>
            /// <param name="text">Text to initialize the serialized data from.</param>
            public TextSerializedData(MOText text): base(text)
            {
                // The brush is used only to read the color back. The constructor never yields
                // null, so each branch always runs.
                var brush = new SolidColorBrush(text.Background);
                if (brush != null)
                {
                    Background = brush.Color.ToArgb();
                }

                brush = new SolidColorBrush(text.BorderColor);
                if (brush != null)
                {
                    BorderColor = brush.Color.ToArgb();
                }

                BorderThickness = text.BorderThickness;

                // With no font family, the FontFamily element is left null.
                if (text.FontFamily != null)
                {
                    FontFamily = text.FontFamily.Source;
                }
                FontSize = text.FontSize;
                // Only Bold is saved as true; for example, SemiBold is saved as not bold.
                FontIsBold = text.FontWeight == FontWeights.Bold;
                // Only Italic is saved as true; for example, Oblique is saved as not italic.
                FontIsItalic = text.FontStyle == FontStyles.Italic;
                Foreground = text.Foreground;
                Opacity = text.Opacity;
                Text = text.Text;
                TextAlignment = text.TextAlignment;
                // The decoration's default constructor sets an underline location, so a reload
                // shows underlined text.
                TextDecorations = text.FontIsUnderline ? new TextDecorationXml() : null; // Only supports underlined text decoration for now.
                // The saved Entity is the current Link, or Guid.Empty when there is none, not the
                // EntityId property.
                Entity = text.Link.GetValueOrDefault();
                // Only StateColor instances are saved; other IStateColor types are dropped.
                StateColors = text.StateColors?.OfType<StateColor>().ToList();
                IsShadowDisplayed = text.IsShadowDisplayed;
            }
        }

        /// <summary>
        /// Serializable text decoration
        /// </summary>
        public sealed class TextDecorationXml
        {
            /// <summary>
            /// Gets or sets an offset in relation to the PenThicknessUnit
            ///  value used to draw the text decoration
            /// </summary>
            [XmlElement("PenOffset")]
            public double PenOffset { get; set; }

            /// <summary>
            /// Gets or sets the units with which was produced the PenOffset
            /// value used to draw the text decoration.
            /// </summary>
            [XmlElement("PenOffsetUnit")]
            public TextDecorationUnit PenOffsetUnit { get; set; }

            /// <summary>
            /// Gets or sets the units with which the thickness
            /// of the pen used to draw the text decoration is expressed.
            /// </summary>
            [XmlElement("PenThicknessUnit")]
            public TextDecorationUnit PenThicknessUnit { get; set; }

            /// <summary>
            /// Gets or sets the location for this TextDecoration.
            /// </summary>
            [XmlElement("Location")]
            public TextDecorationLocation Location { get; set; }

            /// <summary>
            /// Default constructor
            /// </summary>
            public TextDecorationXml()
            {
                // Underline is the default because it is the only location the load code checks
                // for.
                Location = TextDecorationLocation.Underline;
            }
        }
    }
}
