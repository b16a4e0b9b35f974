using System.Collections.Generic;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Security;


namespace TelroTo.Business.Factories
{
    /// <summary>
    /// The interface for a slave service factory.
    /// </summary>
    public interface ISlaveServiceFactory
    {
        /// <summary>
        /// Gets the slave service.
        /// </summary>
        /// <param name="slaveServiceOptions">The slave service options.</param>
        /// <param name="certificateValidators">The certificate validators.</param>
        /// <returns></returns>
        ISlaveService GetSlaveService(SlaveServiceOptions slaveServiceOptions, IEnumerable<ICertificateValidator> certificateValidators);
    }
}
