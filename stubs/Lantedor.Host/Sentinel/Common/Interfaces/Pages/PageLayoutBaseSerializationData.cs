// Stand-in for the host platform's saved data of a page layout.
using System.Runtime.Serialization;

namespace Lantedor.Sentinel.Common.Interfaces.Pages
{
    [DataContract(Name = "PageLayout", Namespace = "Lantedor.Sentinel.Pages")]
    public class PageLayoutBaseSerializationData
    {
    }
}
