/*
 * Certificate result errors; Unknown is zero, so an unset value reads as Unknown.
 */
namespace TelroTo.Business.Model.Recruitment
{
    public enum CertificateResultErrorTypes
    {
        Unknown,
        SlaveNotResponding,
        NoCertificateFound,
        CertificateError,
        MachineError,
        Timeout
    }
}
