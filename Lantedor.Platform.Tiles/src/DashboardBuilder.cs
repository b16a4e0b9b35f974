namespace Lantedor.Synergis.Tiles;

using System;
using Sentinel = Lantedor.Sentinel;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.Tiles;

/// <summary>
/// Tile property builder for dashboards.
/// </summary>
public sealed class DashboardBuilder : ComponentBase, ITilePropertyBuilder
{
    #region Properties

    /// <summary>
    /// Gets the description of the view.
    /// </summary>
    public override string Name
    {
        // The resource lookup runs on every access; the name is not cached.
        get { return Sentinel.Resources.TLanguage.GetString(7902); }
    }

    /// <summary>
    /// Gets the priority of a plugin.
    /// The value should be between 0 and 10000.
    /// </summary>
    public int Priority => 0;

    /// <summary>
    /// Gets a unique identifier for a component.
    /// </summary>
    public override Guid Type
    {
        get { return Components.TilePropertyBuilder; }
    }

    /// <inheritdoc />
    public override Guid UniqueId
        => new Guid("{49B62F83-8CC0-40B9-9A3B-3A5B965C4EA0}");

    #endregion

    #region Methods

    /// <summary>
    /// Creates the view.
    /// </summary>
    /// <returns>
    /// The new dashboard view.
    /// </returns>
    public ITileProperty CreateView()
    {
        // Each call builds a fresh dashboard and gives it the builder's Workspace before returning
        // it.
        Dashboard instance = new Dashboard();
        instance.Initialize(Workspace);
        return instance;
    }

    /// <inheritdoc />
    public bool IsSupported(ITilePluginContext context)
    {
        // The dashboard builder is offered for every plugin context; the context is never
        // inspected.
        return true;
    }

    #endregion
}
