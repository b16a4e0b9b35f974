namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Items;

    /// <summary>
    /// A pin placed on a map for the session (a marked place): it carries a text and a tooltip,
    /// is never saved with the map and is not clustered. A removable pin goes away when clicked.
    /// </summary>
    public class MOPin : MapObject
    {
        /// <summary>
        /// The map type id of pins.
        /// </summary>
        public static readonly Guid TypeId = new Guid("{3F6B2C1E-8D47-4A5B-9E2F-71C0A4D8B563}");

        /// <summary>
        /// Initializes a new instance of the <see cref="MOPin"/> class.
        /// </summary>
        /// <param name="removable">Whether a click on the pin removes it.</param>
        public MOPin(bool removable = false)
        {
            Removable = removable;
        }

        /// <summary>Gets or sets the text shown on the pin.</summary>
        public string Text { get; set; }

        /// <summary>Gets or sets the tooltip of the pin.</summary>
        public string ToolTipText { get; set; }

        /// <summary>Gets whether a click on the pin removes it.</summary>
        public bool Removable { get; }

        /// <inheritdoc />
        public override Guid Type => TypeId;

        /// <inheritdoc />
        public override bool IsClusterable => false;

        /// <inheritdoc />
        public override bool IsSerializable => false;

        /// <inheritdoc />
        public override IMapObjectView CreateView()
        {
            return new Pin(this);
        }
    }
}
