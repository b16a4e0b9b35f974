// Stand-in for the native C++ class TSRTPHandler of the mixed-mode SRTP assembly (its native code is not in
// this tree). The wrapper allocates 4 bytes for it; here those 4 bytes tell whether this handler brought up
// libsrtp (srtp_init) and so must shut it down again.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct TSRTPHandler
{
    public int m_initialized;
}
