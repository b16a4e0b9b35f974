// Stand-in for the host platform's collection of the events a tile shows.
namespace Lantedor.Epsilon.Common.Interfaces.Pages
{
    public interface IEventCollection : System.Collections.IEnumerable
    {
    }
}
