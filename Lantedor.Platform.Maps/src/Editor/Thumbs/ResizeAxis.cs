/*
 * Resize direction flags. Each diagonal combines two compass bits (NorthEast = 3), and Width and
 * Height are separate bits.
 */
using System;

namespace Lantedor.Platform.Maps.Editor.Thumbs
{
    [Flags]
    public enum ResizeAxis
    {
        None = 0,
        East = 1,
        NorthEast = East | North,
        North = 2,
        NorthWest = North | West,
        West = 4,
        SouthWest = South | West,
        South = 8,
        SouthEast = South | East,
        Width = 16,
        Height = 32,
    };
}
