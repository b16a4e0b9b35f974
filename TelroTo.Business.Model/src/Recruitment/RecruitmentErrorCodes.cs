/*
 * Recruitment error codes run from 1001 to 1012 in declaration order. There is no zero member, so
 * a default-initialized value is 0 and matches none of them.
 */
namespace TelroTo.Business.Model.Recruitment
{
    public enum RecruitmentErrorCodes
    {
        Failure = 1001,
        RecruitmentRequestFailed = 1002,
        RecruitmentRequestFailedCertificateValidation = 1003,
        RecruitmentRequestFailedAlreadyEnrolled = 1004,
        RecruitmentRequestFailedNoResponse = 1005,
        RecruitmentRequestFailedOutdatedGus = 1006,
        RecruitmentRequestFailedInvalidDomainCredentials = 1007,
        AlreadyEnrolled = 1008,
        CommunicationError = 1009,
        MasterAddressNotPresentInRequest = 1010,
        MasterCertificateNotPresentInRequest = 1011,
        UnableToRecruit = 1012
    }
}
