using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Maps.Layers
{
    /// <inheritdoc />
    /// <summary>
    /// Descriptor for the FOV layer.
    /// </summary>
    public sealed class FieldOfViewLayerDescriptor : LayerDescriptor
    {
        /// <summary>
        /// Specifies the ZIndex of the layer. This allows the layer to be above the other ones.
        /// </summary>
        public const int ZIndex = 1000;

        private readonly IWorkspace m_workspace;

        public FieldOfViewLayerDescriptor(IWorkspace workspace) : 
            base(DefaultMapLayers.FovId, TLanguage.GetString(12332), ZIndex)
        {
            m_workspace = workspace;
        }

        public FieldOfViewLayerDescriptor(IWorkspace workspace, Guid id, string name) : base(id, name, ZIndex)
        {
            m_workspace = workspace;
        }

        public override Mapping.Interface.Layers.IMapLayer CreateLayer()
        {
            var layer = new FieldOfViewLayer();
            // Initialize runs before Id is set here, so the Id and name from the parameterless
            // constructor are briefly in place and then overwritten with this descriptor's values.
            layer.Initialize(m_workspace);
            layer.Id = Id;
            layer.DisplayName = Name;
            // Every layer from this descriptor gets ZIndex 1000, whatever priority the base
            // descriptor holds.
            layer.Priority = ZIndex;

            return layer;
        }
    }
}
