/*
 * Exposes tile map server base URIs, both singly and as a list, along with a MapServerChanged
 * event.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Maps.Interfaces
{
    public interface ITilesMapServerProvider
    {
        event EventHandler MapServerChanged;
        List<String> BaseUris { get; }

        string BaseUri { get; }
    }
}
