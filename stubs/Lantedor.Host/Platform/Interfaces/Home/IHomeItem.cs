// Stand-in for the host platform's contract of an item of the home page (a task or tool the user starts).

namespace Lantedor.Platform.Interfaces.Home
{
    public interface IHomeItem
    {
        /// <summary>The group of the home page the item is listed under.</summary>
        string HomeGroup { get; set; }
    }
}
