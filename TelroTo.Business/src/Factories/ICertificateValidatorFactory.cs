using System.Security.Cryptography.X509Certificates;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.Business.Factories
{
    /// <summary>
    /// The interface for a certificate validator factory.
    /// </summary>
    public interface ICertificateValidatorFactory
    {
        /// <summary>
        /// Gets the pin certificate validator.
        /// </summary>
        /// <param name="masterServiceOptions">The master service options.</param>
        /// <returns></returns>
        ICertificateValidator GetPinCertificateValidator(MasterServiceOptions masterServiceOptions);

        /// <summary>
        /// Gets the server certificate validator.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <returns></returns>
        ICertificateValidator GetServerCertificateValidator(X509Certificate certificate);


        /// <summary>
        /// Gets the save slave certificate validator, used when retrieving the slave certificate during first enrollment.
        /// </summary>
        /// <returns></returns>
        ICertificateValidator GetSaveSlaveCertificateValidator();

        /// <summary>
        /// Gets the compare slave certificate validator, used when retrieving the slave certificate once already enrolled.
        /// </summary>
        /// <returns></returns>
        ICertificateValidator GetCompareSlaveCertificateValidator();
    }
}
