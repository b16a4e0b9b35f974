/*
 * Native-layout exception_ptr whose copy and destroy hooks forward to Module1. The copy hook does
 * nothing when the target is null, while destroy passes its pointer straight through.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct exception_ptr
    {
        [SpecialName]
        public static unsafe void __target_ctor(exception_ptr* target, exception_ptr* source)
        {
            if (target != null)
            {
                Module1.__ExceptionPtrCopy(target, source);
            }
        }

        [SpecialName]
        public static unsafe void __target_dtor(exception_ptr* target)
        {
            Module1.__ExceptionPtrDestroy(target);
        }
    }
}
