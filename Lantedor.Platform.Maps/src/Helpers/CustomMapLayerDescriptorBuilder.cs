/*
 * Collects custom layer names, field-of-view layer names and already existing visible layers
 * through chained calls, then turns each name into a layer descriptor. A name equal to an existing
 * layer's SpecificLayerId reuses that layer's Id. Any other name gets a fresh Guid, so calling
 * Build twice gives new ids for unmatched names. Build returns the plain descriptors first, then
 * the field-of-view ones. The Add methods can be called in any order before Build, and each skips
 * null input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.Helpers
{
    internal class CustomMapLayerDescriptorBuilder
    {
        private readonly IWorkspace m_workspace;

        private readonly IList<string> m_customFovLayerNames = new List<string>();
        private readonly IList<string> m_customLayerNames = new List<string>();
        /// <summary>
        /// Searched in insertion order for each name, so if two layers share a SpecificLayerId, the
        /// one added first supplies the Id.
        /// </summary>
        private readonly IList<IVisibleLayer> m_existingLayers = new List<IVisibleLayer>();

        public CustomMapLayerDescriptorBuilder(IWorkspace workspace)
        {
            m_workspace = workspace;
        }

        public CustomMapLayerDescriptorBuilder AddExistingLayers(IEnumerable<IVisibleLayer> existingLayers)
        {
            if (existingLayers != null)
            {
                m_existingLayers.AddRange(existingLayers);
            }

            return this;
        }

        
        /// <summary>
        /// Appends without removing duplicates, so a name added twice yields two descriptors.
        /// </summary>
        public CustomMapLayerDescriptorBuilder AddFovLayerNames(IList<string> names)
        {
            if (names != null)
            {
                m_customFovLayerNames.AddRange(names);
            }

            return this;
        }

        
        public CustomMapLayerDescriptorBuilder AddLayerNames(IList<string> names)
        {
            if (names != null)
            {
                m_customLayerNames.AddRange(names);
            }

            return this;
        }

        
        public IList<ILayerDescriptor> Build()
        {
            List<ILayerDescriptor> customMapLayerDescriptors = CreateCustomMapLayerDescriptors();
            List<ILayerDescriptor> customMapLayerFovDescriptors = CreateCustomMapLayerFovDescriptors();
            // With layer names "A" and "B" and field-of-view name "C", the result holds three
            // descriptors in the order A, B, C.
            return customMapLayerDescriptors.Concat(customMapLayerFovDescriptors).ToList();
        }

        private List<ILayerDescriptor> CreateCustomMapLayerDescriptors()
        {
            List<ILayerDescriptor> customMapLayerDescriptors = new List<ILayerDescriptor>();
            foreach (string name in m_customLayerNames)
            {
                // Matching is an exact, case-sensitive string comparison.
                IVisibleLayer existingLayer = m_existingLayers.FirstOrDefault(layer => name == layer.SpecificLayerId);
                customMapLayerDescriptors.Add(existingLayer != null
                                                  ? new LayerDescriptor(existingLayer.Id, name)
                                                  : new LayerDescriptor(Guid.NewGuid(), name));
            }

            return customMapLayerDescriptors;
        }

        private List<ILayerDescriptor> CreateCustomMapLayerFovDescriptors()
        {
            List<ILayerDescriptor> customMapLayerFovDescriptors = new List<ILayerDescriptor>();
            foreach (string layerName in m_customFovLayerNames)
            {
                IVisibleLayer existingLayer = m_existingLayers.FirstOrDefault(layer => layerName == layer.SpecificLayerId);
                // Unlike plain descriptors, field-of-view descriptors also receive the workspace
                // given to the constructor.
                customMapLayerFovDescriptors.Add(existingLayer != null
                                                     ? new FieldOfViewLayerDescriptor(m_workspace, existingLayer.Id, layerName)
                                                     : new FieldOfViewLayerDescriptor(m_workspace, Guid.NewGuid(), layerName));
            }

            return customMapLayerFovDescriptors;
        }
    }
}
