// Stand-in for the host platform's configuration of a client application: animation and presentation settings
// with their default values.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public abstract class UiApplicationConfigurationBase : ApplicationConfigurationBase
    {
        public AnimationsSettings Animations { get; } = new AnimationsSettings();

        public PresentationSettings Presentation { get; } = new PresentationSettings();

        /// <summary>The running application's configuration when it is a client application's, else null.</summary>
        public static new UiApplicationConfigurationBase GetCurrentConfiguration() => ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;

        public WorkspaceSettings Workspace { get; } = new WorkspaceSettings();

        public class AnimationsSettings
        {
            /// <summary>The frame rate of animations; null for WPF's default.</summary>
            public int? DesiredFrameRate { get; set; }
        }

        public class PresentationSettings
        {
            public bool DisableHardwareAcceleration { get; set; }

            public bool EnableAutomationPeers { get; set; }

            public bool UseKeyboardInputSite { get; set; }

            /// <summary>Whether the main window is shown without its frame.</summary>
            public bool BorderlessMode { get; set; }

            /// <summary>Whether the dashboard opens expanded.</summary>
            public bool ExpandDashboard { get; set; }

            /// <summary>Whether web pages fill their whole tile.</summary>
            public bool WebBrowserFullTile { get; set; }

            /// <summary>The web browser engine by name ("ie", "chrome", "edge"...); null for the default.</summary>
            public string WebBrowserType { get; set; }

            /// <summary>Whether printed pictures keep the raw file rather than the displayed bitmap.</summary>
            public bool KeepRawImage { get; set; }

            /// <summary>Whether the client is laid out for touch screens.</summary>
            public bool UseTouchOptimization { get; set; }

            /// <summary>How many root items a tree expands on its own (the trees' own default, 5).</summary>
            public int MaxRootsToExpand { get; set; } = 5;

            /// <summary>How many entities a browser loads per page (the browsers' own fallback, 100, by default).</summary>
            public int PageSize { get; set; } = 100;


            /// <summary>How long the quick search waits after the last key before searching, in milliseconds (500 by default).</summary>
            public int SearchTimer { get; set; } = 500;

            /// <summary>Whether the timeline draws recording gaps in red rather than black.</summary>
            public bool ShowTimelineGapsInRed { get; set; }
        }

        public class WorkspaceSettings
        {
            /// <summary>Whether shared components skip the tree walk when moved between layouts.</summary>
            public bool FastLayoutSwitching { get; set; }
        }
    
        /// <summary>The tile settings of the application's configuration file.</summary>
        public TilesSettings Tiles { get; } = new TilesSettings();

        public class TilesSettings
        {
            /// <summary>Whether a tile whose content was swapped onto another is cleared.</summary>
            public bool ClearSwappedTile { get; set; }

            /// <summary>How long ahead (ms) a tile prepares its next content.</summary>
            public int PreparationTime { get; set; }

            /// <summary>Whether an entity about to replace a tile's content is prepared ahead.</summary>
            public bool PrepareEntityReplacement { get; set; }

            /// <summary>Whether the contents of a paused sequence are prepared too.</summary>
            public bool PreparePausedSequenceContents { get; set; }
        }

        /// <summary>The map settings of the application's configuration file (the maps' own defaults when absent).</summary>
        public MapsSettings Maps { get; } = new MapsSettings();

        public class MapsSettings
        {
            /// <summary>Entity auto-scaling as "minScale=minSize;maxScale=maxSize[;hideScale]"; null for none.</summary>
            public string AutoScaleEntities { get; set; }

            /// <summary>The map tile cache folder; null for the default one.</summary>
            public string CacheFolder { get; set; }

            /// <summary>Seconds before clustered items are clustered again (15 by default).</summary>
            public double ClusterInvalidateDelay { get; set; } = 15;

            /// <summary>Whether clusters show a badge with their count of active items.</summary>
            public bool ClusterShowsActiveItemsBadge { get; set; }

            /// <summary>Whether ArcGIS maps authenticate with web tokens (on by default).</summary>
            public bool EnableArcgisTokenAuthentication { get; set; } = true;

            /// <summary>Whether platform incidents are shown on maps.</summary>
            public bool EnableIncidents { get; set; }

            /// <summary>Whether maps monitor their entities' events and alarms (on by default).</summary>
            public bool EnableMonitoring { get; set; } = true;

            /// <summary>The zoom level below which a geographic map is drawn from local tiles (3 by default).</summary>
            public int LocalZoomLevel { get; set; } = 3;

            /// <summary>The largest KML/KMZ file imported, in KB; 0 for no limit.</summary>
            public int MaxImportFileSizeKb { get; set; }

            /// <summary>How many notifications a map shows at once (uncapped by default).</summary>
            public int MaxNotifications { get; set; } = int.MaxValue;

            /// <summary>The largest map image side in pixels; 0 for no limit.</summary>
            public int MaximumImageSizeInPixel { get; set; }

            /// <summary>Whether ArcGIS maps are rendered server side when they can be.</summary>
            public bool PreferServerSide { get; set; }

            /// <summary>Whether a map reopens on the view it was left at.</summary>
            public bool PreserveView { get; set; }

            /// <summary>How long a map tile request may take, in milliseconds (30000 by default).</summary>
            public int TileRequestTimeout { get; set; } = 30000;
        }
    }
}
