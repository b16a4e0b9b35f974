// Stand-in for the host platform's credential kinds.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum CredentialType
    {
        Unknown = 0,
        Card,
        Keypad,
        Pin,
        PinCredential,
    }
}
