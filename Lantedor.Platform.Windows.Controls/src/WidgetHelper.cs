using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Dashboard;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.XmlBusinessObjects.Widget;
using Lantedor.Threading.Tasks;
using Lantedor.Workspace;
using Lantedor.Workspace.Options;
using Newtonsoft.Json;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls;

/// <summary>
/// Static class with widget helper methods
/// </summary>
public static class WidgetHelper
{
    /// <summary>
    /// Default refresh interval of a widget
    /// </summary>
    public static TimeSpan DefaultRefreshInterval = TimeSpan.FromMinutes(1);

    /// <summary>
    /// Default size of a widget
    /// </summary>
    public static readonly Size DefaultWidgetSize = new(2, 2);
    /// <summary>
    /// Default minimum size of a widget
    /// </summary>
    public static readonly Size DefaultMinWidgetSize = new(2, 2);
    /// <summary>
    /// Default maximum size of a widget
    /// </summary>
    public static readonly Size DefaultMaxWidgetSize = new(int.MaxValue, int.MaxValue);

    /// <summary>
    /// Default widget background color.
    /// </summary>
    public static readonly Color DefaultBackgroundColor = TryFindBackground();
        
    /// <summary>
    /// Default refreshable status of a widget
    /// </summary>
    public const bool DefaultIsRefreshable = true;
    /// <summary>
    /// Default vertically resizable status of a widget
    /// </summary>
    public const bool DefaultIsResizableVertically = true;
    /// <summary>
    /// Default horizontally resizable status of a widget
    /// </summary>
    public const bool DefaultIsResizableHorizontally = true;

    /// <summary>
    /// Create a tile widget with a specific entity.
    /// </summary>
    /// <param name="workspace">Workspace.</param>
    /// <param name="dashboardContext">Dashboard context.</param>
    /// <param name="entityId">Entity id.</param>
    public static IWidget CreateTileWidget(IWorkspace workspace, IDashboardContext dashboardContext, Guid entityId)
    {
        // Every tile is built from this fixed builder context, so only builders that support it
        // can produce the widget.
        var context = new WidgetBuilderContext(Guid.Parse("3BF9D981-D912-456A-B9B1-C4AB56AEBD85"));        
        var widgetBuilders = workspace.Components.Get<IWidgetBuilder>(Components.WidgetBuilder);        
        // Builders are tried in ascending priority and the first usable one wins, so a lower
        // priority value takes precedence.
        foreach(var builder in widgetBuilders.OrderBy(x => x.Priority))
        {
            if (builder.IsAvailable && builder.IsSupported(context) && builder.HasPrivilege(workspace))
            {
                IWidget widget = builder.CreateWidget(context);
                // Initialize runs before the configuration is set, so the entity selection is
                // applied to an already initialized widget.
                widget.Initialize(workspace, dashboardContext);
                widget.SpecificConfiguration = JsonConvert.SerializeObject(new TileWidgetData()
                {
                    SelectedEntity = entityId
                });
                return widget;
            }
        }
        // Null when no builder is available, supports the context and grants the privilege;
        // callers must handle it.
        return null;
    }

    /// <summary>
    /// Gets all widget type along with their associated instance of the <see cref="WidgetCategory" />
    /// </summary>
    internal static List<WidgetTool> GetWidgetTools(IWorkspace workspace, ILogger logger = null)
    {
        logger?.TraceDebug("Finding all widget types available for dashboard....");

        var widgetTools = new List<WidgetTool>();
        // A null workspace or missing services yields an empty list rather than an exception.
        if (workspace?.Services == null)
        {
            return widgetTools;
        }
                
        var categoryProxy = workspace.Services.Get<IWidgetService>();
        var widgetBuilders = workspace.Components.Get<IWidgetBuilder>(Components.WidgetBuilder);
        foreach(var builder in widgetBuilders)
        {
            if (!builder.IsAvailable)
            {
                continue;
            }
            // The category is null when the widget service is missing, so WidgetTool must accept a
            // null category.
            widgetTools.Add(new WidgetTool(builder, categoryProxy?.GetWidgetCategory(builder.Category)));
        }

        logger?.TraceDebug("{0} widgets found available to use in the dashboard task", widgetTools.Count);
        return widgetTools;
    }

    /// <summary>
    /// Gets the maximum column count a widget can use on the dashboard.
    /// </summary>
    /// <param name="widgets">List of widgets on the dashboard.</param>
    /// <returns>The maximum cell count.</returns>
    public static int GetWidgetMaxColumnCount(ObservableCollection<IWidget> widgets)
    {
        // Starting at zero makes an empty collection return 0.
        var maxCellX = 0;
        foreach(IWidget widget in widgets)
        {
            // The extent is the right edge, position plus width; a widget at X=3 with width 2
            // reaches column 5. Fractions are truncated by the cast.
            var newMaxCellX = (int)(widget.WidgetSize.Width + widget.Position.X);
            if (newMaxCellX > maxCellX)
            {
                maxCellX = newMaxCellX;
            }
        }
        return maxCellX;
    }

    /// <summary>
    /// Gets the maximum row count a widget can use on the dashboard.
    /// </summary>
    /// <param name="widgets">List of widgets on the dashboard.</param>
    /// <returns>The maximum row count.</returns>
    public static int GetWidgetMaxRowCount(ObservableCollection<IWidget> widgets)
    {
        var maxCellY = 0;
        foreach(var widget in widgets)
        {
            // Same as the column count: a widget at Y=1 with height 2 makes the grid need 3 rows.
            var newMaxCellY = (int)(widget.WidgetSize.Height + widget.Position.Y);
            if (newMaxCellY > maxCellY)
            {
                maxCellY = newMaxCellY;
            }
        }
        return maxCellY;
    }

    /// <summary>
    /// Gets the maximum number of results that are allowed per query.
    /// </summary>
    /// <param name="workspace">The workspace.</param>
    public static int GetMaximumResultCount(IWorkspace workspace)
    {
        // Either the option group or the value being absent, or the value not being an int, falls
        // through to the default.
        if (workspace?.Options["Performance"] is IOptionsExtension options)
        {
            if (options["MaxCameraPerReportsResult"] is int maxValue)
            {
                return maxValue;
            }
        }

        // Default limit used when the Performance option is not configured.
        return 500;
    }

    /// <summary>
    /// Finds the appropriate background color in the application resources. Will return default if nothing is found.
    /// </summary>
    private static Color TryFindBackground()
    {
        // Runs in the static initializer, so Application.Current must exist when WidgetHelper is
        // first touched.
        var resource = Application.Current.TryFindResource("DashboardWidgetDefaultBackgroundColor");
        if (resource == null)
        {
            return Color.FromRgb(40, 40, 40);
        }
        // The cast throws if the resource exists but is not a Color.
        return (Color)resource;
    }
}
