namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Items;

    /// <summary>
    /// A custom event shown on a map where it happened: an icon (an http or https address) and an
    /// action run on click ("TILE": the tile built from <see cref="ActionData"/> or else
    /// <see cref="TileContent"/>) or on double click ("URL": the address in
    /// <see cref="ActionData"/>). It is not saved with the map and is not clustered.
    /// </summary>
    public class MOCustomEvent : MapObject
    {
        /// <summary>
        /// The map type id of custom events (the one their map item reports).
        /// </summary>
        public static readonly Guid TypeId = new Guid("{859BF9FB-7184-4453-935A-771AA17AFCE9}");

        /// <summary>Gets or sets the address of the icon.</summary>
        public string Icon { get; set; }

        /// <summary>Gets or sets the action run on click ("TILE" or "URL", any case).</summary>
        public string Action { get; set; }

        /// <summary>Gets or sets the data of the action: tile content or address.</summary>
        public string ActionData { get; set; }

        /// <summary>Gets or sets the tile content used when <see cref="ActionData"/> builds none.</summary>
        public string TileContent { get; set; }

        /// <inheritdoc />
        public override Guid Type => TypeId;

        /// <inheritdoc />
        public override bool IsClusterable => false;

        /// <inheritdoc />
        public override bool IsSerializable => false;

        /// <inheritdoc />
        public override IMapObjectView CreateView()
        {
            return new CustomEvent(this);
        }
    }
}
