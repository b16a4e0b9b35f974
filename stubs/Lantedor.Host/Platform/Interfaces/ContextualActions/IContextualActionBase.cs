// Stand-in for the host platform's base of a contextual action item (an action or a group the service hands out).
namespace Lantedor.Platform.Interfaces.ContextualActions
{
    public interface IContextualActionBase
    {
        /// <summary>The text the action or group is shown with (menus bind to it).</summary>
        string Name { get; }

        /// <summary>The icon the action or group is shown with (menus bind to it).</summary>
        System.Windows.Media.ImageSource Icon { get; }

        /// <summary>The place among its siblings: lower comes first.</summary>
        int Priority { get; }
    }
}
