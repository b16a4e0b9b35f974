using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace Lantedor.Synergis.Tiles.Designer
{
    /// <summary>
    /// Vertical of horizontal divider control
    /// </summary>
    public partial class TileDividersCtl : UserControl
    {

        /// <summary>
        /// The DependecyProperty for <see cref="ActiveMarkers"/>
        /// </summary>
        public static readonly DependencyProperty ActiveMarkersProperty = DependencyProperty.Register(nameof(ActiveMarkers), typeof(ActiveLineOriginMarkers), typeof(TileDividersCtl), new PropertyMetadata(ActiveLineOriginMarkers.Both));

        /// <summary>
        /// The DependecyProperty for <see cref="IsActive"/>
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(TileDividersCtl), new PropertyMetadata(default(bool)));

        /// <summary>
        /// The DependecyProperty for <see cref="IsDivisionVertical"/>
        /// </summary>
        public static readonly DependencyProperty IsDivisionVerticalProperty = DependencyProperty.Register(nameof(IsDivisionVertical), typeof(bool), typeof(TileDividersCtl));

        /// <summary>
        /// The DependecyProperty for <see cref="Pos"/>
        /// </summary>
        public static readonly DependencyProperty PosProperty = DependencyProperty.Register(nameof(Pos), typeof(double), typeof(TileDividersCtl));

        /// <summary>
        /// The DependecyProperty for <see cref="TileHeight"/>
        /// </summary>
        public static readonly DependencyProperty TileHeightProperty =
            DependencyProperty.Register(nameof(TileHeight), typeof(double), typeof(TileDividersCtl));
        /// <summary>
        /// The DependecyProperty for <see cref="TileWidth"/>
        /// </summary>
        public static readonly DependencyProperty TileWidthProperty =
            DependencyProperty.Register(nameof(TileWidth), typeof(double), typeof(TileDividersCtl));

        #region Constants
        /// <summary>
        /// Reduction factor applied to the current range (divided by), ultimately reducing the delta by half anytime the delta is reduced
        /// </summary>
        private const double m_deltaReductionFactor = 2;

        #endregion
        /// <summary>
        /// Which markers are active
        /// </summary>
        public ActiveLineOriginMarkers ActiveMarkers
        {
            get { return (ActiveLineOriginMarkers)GetValue(ActiveMarkersProperty); }
            set { SetValue(ActiveMarkersProperty, value); }
        }

        /// <summary>
        /// Position in % of the delimited division line
        /// </summary>
        public double ActualPos { get; private set; }

        /// <summary>
        /// Whether or not the mouse is over the divider
        /// </summary>
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        /// Whether the division is vertical or horizontal
        /// </summary>
        public bool IsDivisionVertical
        {
            get { return (bool)GetValue(IsDivisionVerticalProperty); }
            set { SetValue(IsDivisionVerticalProperty, value); }
        }

        /// <summary>
        /// Position from top left of point corner
        /// </summary>
        public double Pos
        {
            get { return (double)GetValue(PosProperty); }
            set { SetValue(PosProperty, value); }
        }

        /// <summary>
        /// Height of tile
        /// </summary>
        public double TileHeight
        {
            get { return (double)GetValue(TileHeightProperty); }
            set { SetValue(TileHeightProperty, value); }
        }

        /// <summary>
        /// Width of tile
        /// </summary>
        public double TileWidth
        {
            get { return (double)GetValue(TileWidthProperty); }
            set { SetValue(TileWidthProperty, value); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public TileDividersCtl()
        {
            // This path sets no bindings, so TileWidth, TileHeight, Pos and ActualPos keep their
            // default of 0.
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="tile"></param>
        /// <param name="pos"></param> 
        /// <param name="isVertical"></param>
        public TileDividersCtl(PatternDesignerTileCtl tile, double pos, bool isVertical)
        {
            this.InitializeComponent();
            Pos = pos;
            // ActualPos is the tile's own offset plus Pos, so a tile at PosX 0.25 with Pos 0.5
            // gives 0.75. It is set only here and does not follow later changes to Pos. The
            // parameter is used rather than IsDivisionVertical because that is only assigned on
            // the next line.
            ActualPos = (isVertical ? tile.Presenter.PosX : tile.Presenter.PosY) + Pos;
            IsDivisionVertical = isVertical;
            // The tile must be non-null, since its Presenter and container are read here and
            // above.
            SetBindings(tile);
        }


        /// <summary>
        /// Determines wether or not the mouse is over the divider
        /// </summary>
        /// <param name="mousePos"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        public bool IsMouseWithinBoundaries(Point mousePos, double delta)
        {
            // A vertical division is a line at a fixed X, so only horizontal distance counts. A
            // horizontal division uses Y.
            var mouseCurrentPosition = IsDivisionVertical ? mousePos.X : mousePos.Y;
            // The grab band is delta wide, centred on Pos and inclusive at both ends. Pos 100 with
            // delta 10 accepts 95 to 105. A zero delta matches only Pos exactly, and a negative
            // delta never matches. The mouse point must be in the same space as Pos, not
            // ActualPos.
            return mouseCurrentPosition >= Pos - (delta / 2) && mouseCurrentPosition <= Pos + (delta / 2);
        }

        private void SetBindings(PatternDesignerTileCtl tile)
        {
            // ActualWidth and ActualHeight are read-only layout results, so these bindings only
            // carry values from the container. They read 0 until the container has been laid out.
            var widthBinding = new System.Windows.Data.Binding()
            {
                Source = tile.m_mainContainer,
                Path = new PropertyPath(ActualWidthProperty.Name),
            };
            var heightBinding = new System.Windows.Data.Binding()
            {
                Source = tile.m_mainContainer,
                Path = new PropertyPath(ActualHeightProperty.Name),
            };
            SetBinding(TileWidthProperty, widthBinding);
            SetBinding(TileHeightProperty, heightBinding);
        }
    }
}
