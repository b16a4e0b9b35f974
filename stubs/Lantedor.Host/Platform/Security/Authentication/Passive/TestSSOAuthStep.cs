// Stand-in for the host platform's steps of a single sign-on test, in the order the test goes through them (Lantedor.Platform.Security.Authentication.Passive.TestSSOAuthStep).
namespace Lantedor.Platform.Security.Authentication.Passive
{
    public enum TestSSOAuthStep
    {
        NoError,
        SeamlessAuthentication,
        Start,
        StepOne,
        StepTwo,
        StepThree,
        StepFour,
        StepFive,
        StepSix,
        RetrieveMetadata,
        ValidateMetadata,
        Authentication,
        Completed,
        Cancel
    }
}
