// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the layers one map provider (or
// server) offers, under the id of its configurer.
using System;
using System.Collections.Generic;
using Lantedor.Mapping.Interface.Layers;

namespace Lantedor.Mapping.Interface
{
    public interface ISpecificMapConfiguration
    {
        Guid Id { get; }

        IList<ICustomMapLayer> Layers { get; }
    }
}
