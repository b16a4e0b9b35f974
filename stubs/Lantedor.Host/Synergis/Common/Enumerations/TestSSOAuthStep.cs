// Stand-in for the host platform's steps of a single sign-on test, in the order the test goes through them (Lantedor.Synergis.Common.Enumerations.TestSSOAuthStep).
namespace Lantedor.Synergis.Common.Enumerations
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
