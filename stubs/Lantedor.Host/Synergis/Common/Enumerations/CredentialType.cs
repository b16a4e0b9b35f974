// Stand-in for the host platform's credential kinds. A PIN is named three ways by its callers: one kind.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum CredentialType
    {
        Unknown = 0,
        Card,
        Keypad,
        Pin = Keypad,
        PinCredential = Keypad,
    }
}
