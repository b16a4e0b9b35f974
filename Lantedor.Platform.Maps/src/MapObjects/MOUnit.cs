#pragma warning disable 1591

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Base class of every Unit
    /// </summary>
    public abstract class MOUnit : MOEntity
    {
        /// <summary>
        /// Only subclasses can be created, because this base is abstract.
        /// </summary>
        protected MOUnit()
        {
        }
    }
}
