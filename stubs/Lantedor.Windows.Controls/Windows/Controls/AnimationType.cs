// Stand-in for Lantedor.Windows.Controls.AnimationType (host toolkit, assembly Lantedor.Windows.Controls): how an animation track names the value it animates.
namespace Lantedor.Windows.Controls
{
    public enum AnimationType
    {
        /// <summary>A double value reached through a property path.</summary>
        Double,

        /// <summary>A property of the element's design (its transforms), reached through a property path.</summary>
        DesignProperty,
    }
}
