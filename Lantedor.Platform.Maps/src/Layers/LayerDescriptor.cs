using System;
using Lantedor.Mapping.Controls;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.Layers
{
    /// <summary>
    /// Descriptor class for the map layers.
    /// </summary>
    public class LayerDescriptor: ILayerDescriptor
    {
        /// <summary>
        /// The id of the layer to create.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// The name of the layer.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The ZIndex of the layer.
        /// </summary>
        public int Priority { get; private set; }

        /// <summary>
        /// Specifies if the layer should always be displayed or if it should be hidden depending on the zoom level.
        /// </summary>
        public bool IsAlwaysDisplayed { get; set; }

        /// <summary>
        /// Constructor for the layer descriptor.
        /// </summary>
        /// <param name="id">The id of the layer to create.</param>
        /// <param name="name">The name of the layer.</param>
        public LayerDescriptor(Guid id, string name): 
            this(id, name, 0)
        { }

        /// <summary>
        /// Constructor for the layer descriptor.
        /// </summary>
        /// <param name="id">The id of the layer to create.</param>
        /// <param name="name">The name of the layer.</param>
        /// <param name="priority">The ZIndex of the layer.</param>
        public LayerDescriptor(Guid id, string name, int priority)
        {
            // Id, name and priority are fixed after construction; only IsAlwaysDisplayed can
            // change.
            Id = id;
            Name = name;
            Priority = priority;
        }

        /// <summary>Creates the layer.</summary>
        /// <returns>The created layer.</returns>
        public virtual IMapLayer CreateLayer()
        {
            // The default layer is always visible, regardless of zoom; IsAlwaysDisplayed is copied
            // as it is when CreateLayer runs, so later changes to the descriptor do not reach
            // layers already created.
            return new MapVisualsLayer
            {
                Id = Id, 
                DisplayName = Name, 
                Priority = Priority, 
                VisibilityMode = LayerVisibilityMode.AlwaysVisible, 
                IsAlwaysDisplayed = IsAlwaysDisplayed
            };
        }
    }
}
