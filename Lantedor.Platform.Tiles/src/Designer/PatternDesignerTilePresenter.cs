namespace Lantedor.Synergis.Tiles.Designer
{
    /// <summary>
    /// One tile of the pattern being designed: its top-left corner and its size, as fractions of
    /// the pattern's grid (0 to 1 on each axis).
    /// </summary>
    public class PatternDesignerTilePresenter
    {
        public PatternDesignerTilePresenter(double posX, double posY, double width, double height)
        {
            PosX = posX;
            PosY = posY;
            Width = width;
            Height = height;
        }

        public double PosX { get; set; }

        public double PosY { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        /// <summary>A separate tile at the same place and of the same size (the undo stack keeps copies).</summary>
        public PatternDesignerTilePresenter Clone() => new PatternDesignerTilePresenter(PosX, PosY, Width, Height);
    }
}
