/*
 * Result codes from the native handler, which Initialize gets by casting the native int. Codes 0
 * through 27 form one consecutive block and 1000 through 1005 a separate one, so each value must
 * keep the number the native side uses.
 */
namespace Lantedor.Security.Cryptography.SRTP
{
    public enum SrtpResultCode
    {
        Ok = 0,
        Fail = 1,
        BadParam = 2,
        AllocFail = 3,
        DeallocFail = 4,
        InitFail = 5,
        Terminus = 6,
        AuthFail = 7,
        CipherFail = 8,
        ReplayFail = 9,
        ReplayOld = 10,
        AlgoFail = 11,
        NoSuchOp = 12,
        NoCtx = 13,
        CantCheck = 14,
        KeyExpired = 15,
        SocketErr = 16,
        SignalErr = 17,
        NonceBad = 18,
        ReadFail = 19,
        WriteFail = 20,
        ParseErr = 21,
        EncodeErr = 22,
        SemaphoreErr = 23,
        PfkeyErr = 24,
        UndefMki = 25,
        PktIdxOld = 26,
        PktIdxAdv = 27,
        MkiBadLength = 1000,
        MkiBadChar = 1001,
        PoorPolicyChoice = 1002,
        SsrcNotFound = 1003,
        WaitingForKeyFrame = 1004,
        WaitingPolicy = 1005,
    }
}
