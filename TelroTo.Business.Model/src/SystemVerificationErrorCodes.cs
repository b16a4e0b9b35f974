/*
 * Verification outcomes; Success is 8, not zero, so a default-initialized value is None rather
 * than Success.
 */
namespace TelroTo.Business.Model
{
    public enum SystemVerificationErrorCodes
    {
        None,
        NotVerified,
        MachineIsNotMain,
        FailedToVerifySystem,
        FailedToRetrieveToken,
        ConnectivityFailed,
        NotLinkedToCloudAccount,
        SubscribedToCloud,
        Success,
        Undetermined
    }
}
