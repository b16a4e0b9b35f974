namespace TelroTo.Common
{
    public enum FederatedState
    {
        Off = 0,
        On = 1,
        /// <summary>
        /// Undefined is 2, not the default.
        /// </summary>
        Undefined = 2,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        AllLocalAndFederatedArchives = 3,
        NotFederated = 4
    }
}
