// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.AutoVu.Location (where a plate read was made: its coordinates and address).
namespace Lantedor.Synergis.Common.Interfaces.AutoVu
{
    public class Location
    {
        /// <param name="x">The longitude.</param>
        /// <param name="y">The latitude.</param>
        public Location(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        public int CivicNumber { get; set; }

        public string StreetName { get; set; }

        /// <summary>The street of a read's stored address (its text without surrounding blanks; empty when none).</summary>
        public static string ExtractAddress(string street) => street?.Trim() ?? string.Empty;
    }
}
