// Stand-in for the host platform's legacy output behaviour business object; an interface, as TBOEntity is.
using Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DSProxy.BO
{
    public interface TBOOutputBehavior : TBOEntity, IBOOutputBehavior
    {
        XmlOutputBehavior.EOutputBehaviorType OutputBehaviorType { get; }

        /// <summary>Before the output changes, in milliseconds.</summary>
        int Delay { get; }
    }
}
