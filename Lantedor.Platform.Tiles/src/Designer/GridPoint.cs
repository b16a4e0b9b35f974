/*
 * Holds a 2D point with double coordinates and static comparison helpers. The helpers treat two
 * values as equal when they differ by less than half of an epsilon read from
 * TilesPatternEditorPresenter, with one epsilon for vertical (Y) comparisons and another for
 * horizontal (X) ones. The ordering helpers, the axis checks and NearlyEquals all build on
 * EqualsWithPrecision, while Equals uses exact values.
 */
namespace Lantedor.Synergis.Tiles.Designer
{
    public class GridPoint
    {
        public double X { get; set; }

        public double Y { get; set; }

        public GridPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public GridPoint(System.Windows.Point pos)
        {
            X = pos.X;
            Y = pos.Y;
        }

        /// <summary>
        /// The tolerance is half the chosen epsilon and the test is strict: with epsilon e, values
        /// that differ by exactly e/2 are not equal.
        /// </summary>
        public static bool EqualsWithPrecision(double a, double b, bool isVertical)
        {
            double c = isVertical ? TilesPatternEditorPresenter.VerticalEpsilon : TilesPatternEditorPresenter.HorizontalEpsilon;
            return System.Math.Abs(a - b) < c / 2.0;
        }

        public static bool IsLargerOrEqualWithPrecision(double a, double b, bool isVertical = false)
        {
            return a - b > 0.0 || EqualsWithPrecision(a, b, isVertical);
        }

        public static bool IsLargerThanWithPrecision(double a, double b, bool isVertical = false)
        {
            // To count as strictly larger, a must exceed b by at least half the epsilon; a value
            // just above b within tolerance counts as equal instead.
            return a - b > 0.0 && !EqualsWithPrecision(a, b, isVertical);
        }

        public static bool IsSmallerOrEqualWithPrecision(double a, double b, bool isVertical = false)
        {
            return a - b < 0.0 || EqualsWithPrecision(a, b, isVertical);
        }

        public static bool IsSmallerThanWithPrecision(double a, double b, bool isVertical = false)
        {
            return a - b < 0.0 && !EqualsWithPrecision(a, b, isVertical);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if ((object)this == obj)
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((GridPoint)obj);
        }

        public bool FormsHorizontalAxisWith(GridPoint otherPoint)
        {
            // Y is the vertical coordinate, so it uses the vertical epsilon; points sharing Y
            // within tolerance lie on one horizontal line.
            return EqualsWithPrecision(Y, otherPoint.Y, isVertical: true);
        }

        public bool FormsVerticalAxisWith(GridPoint otherPoint)
        {
            return EqualsWithPrecision(X, otherPoint.X, isVertical: false);
        }

        public override int GetHashCode()
        {
            // Coordinates are rounded to five decimals before hashing, so points that differ only
            // beyond that share a hash.
            return X.ToString("0.#####").GetHashCode() ^ Y.ToString("0.#####").GetHashCode();
        }

        public bool NearlyEquals(GridPoint point)
        {
            if (EqualsWithPrecision(X, point.X, isVertical: false))
            {
                return EqualsWithPrecision(Y, point.Y, isVertical: true);
            }
            return false;
        }

        public override string ToString()
        {
            return $"X:{X} Y:{Y} ";
        }

        protected bool Equals(GridPoint other)
        {
            // This comparison is exact, with no tolerance; NearlyEquals gives tolerant matching.
            if (X.Equals(other.X))
            {
                return Y.Equals(other.Y);
            }
            return false;
        }

    }

}
