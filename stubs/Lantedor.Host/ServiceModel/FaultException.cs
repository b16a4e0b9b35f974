// Stand-in for the host platform's typed service fault (Lantedor.ServiceModel.FaultException<TDetail>): a WCF fault carrying its detail.
namespace Lantedor.ServiceModel
{
    public class FaultException<TDetail> : System.ServiceModel.FaultException<TDetail>
    {
        public FaultException(TDetail detail)
            : base(detail)
        {
        }
    }
}
