namespace Lantedor.Synergis.Tiles.Designer
{
    /// <summary>
    /// Edge coordinates of a tile; each pairs with one RelativeLinePosition side, as noted below.
    /// </summary>
    public enum LineOrigin
    {
        X1, //If the tile is selected as a the "Left" relative line, the window position will be dependent on X1.
        X2, //If the tile is selected as a the "Right" relative line, the window position will be dependent on X2.
        Y1, //If the tile is selected as a the "Top" relative line, the window position will be dependent on Y1.
        Y2, //If the tile is selected as a the "Bottom" relative line, the window position will be dependent on Y2.
    }
}
