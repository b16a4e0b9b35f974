// Stand-in for the host platform's map library (Lantedor.Mapping.Layers.DropPinLayer): a map layer showing one pin at a chosen position.
using System;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;

namespace Lantedor.Mapping.Layers
{
    public class DropPinLayer : IDisposable
    {
        public Guid Id { get; } = Guid.NewGuid();

        public string DisplayName { get; set; } = nameof(DropPinLayer);

        /// <summary>Where the pin stands.</summary>
        public Coordinate Position { get; set; } = Coordinate.Empty;

        public bool IsPinVisible { get; set; }

        /// <summary>The engine the layer draws on; null until Initialize.</summary>
        public IMapEngine MapEngine { get; private set; }

        public void Initialize(IMapEngine mapEngine)
        {
            MapEngine = mapEngine;
        }

        /// <summary>Detaches the layer from its engine so that Initialize can bind it to another.</summary>
        public void ReinitializeMapEngine()
        {
            MapEngine = null;
        }

        public void Dispose()
        {
            MapEngine = null;
        }
    }
}
