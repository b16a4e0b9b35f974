// Stand-in for the native functions compiled into the C++/CLI SRTP assembly, which the decompiler gathered
// under "Module1" (operator new/delete, TSRTPHandler's constructor/destructor/Initialize, the CRT's
// exception_ptr helpers, msclr's free). Initialize and the destructor hand on to Debian's libsrtp2
// (srtp_init / srtp_shutdown); memory and exception_ptr are plain managed stand-ins.
using System;
using System.Runtime.InteropServices;

internal static unsafe class Module1
{
    private const string LibSrtp = "libsrtp2.so.1";

    [DllImport(LibSrtp, CallingConvention = CallingConvention.Cdecl)]
    private static extern int srtp_init();

    [DllImport(LibSrtp, CallingConvention = CallingConvention.Cdecl)]
    private static extern int srtp_shutdown();

    /// <summary>operator new(size): null when the memory cannot be had.</summary>
    internal static void* @new(uint size)
    {
        try
        {
            return Marshal.AllocHGlobal((int)size).ToPointer();
        }
        catch (OutOfMemoryException)
        {
            return null;
        }
    }

    /// <summary>operator delete(ptr, size).</summary>
    internal static void delete(void* ptr, uint size)
    {
        if (ptr != null)
        {
            Marshal.FreeHGlobal((IntPtr)ptr);
        }
    }

    /// <summary>TSRTPHandler::TSRTPHandler(): a handler that has not brought up libsrtp yet.</summary>
    internal static TSRTPHandler* ConstructHandler(TSRTPHandler* handler)
    {
        handler->m_initialized = 0;
        return handler;
    }

    /// <summary>TSRTPHandler::~TSRTPHandler(): shuts libsrtp down if this handler brought it up.</summary>
    internal static void DestroyHandler(TSRTPHandler* handler)
    {
        if (handler->m_initialized != 0)
        {
            srtp_shutdown();
            handler->m_initialized = 0;
        }
    }

    /// <summary>TSRTPHandler::Initialize(): srtp_init; returns libsrtp's srtp_err_status_t.</summary>
    internal static uint InitializeHandler(TSRTPHandler* handler)
    {
        int status = srtp_init();
        if (status == 0)
        {
            handler->m_initialized = 1;
        }
        return (uint)status;
    }

    /// <summary>msclr's delete of a string the marshal_context handed out.</summary>
    internal static void FreeString(sbyte* ptr)
    {
        if (ptr != null)
        {
            Marshal.FreeHGlobal((IntPtr)ptr);
        }
    }

    /// <summary>The CRT's exception_ptr copy: both words of the source, or null words for a null source.</summary>
    internal static void __ExceptionPtrCopy(void* target, void* source)
    {
        long* to = (long*)target;
        *to = source != null ? *(long*)source : 0L;
    }

    /// <summary>The CRT's exception_ptr destroy: the pointer no longer refers to an exception.</summary>
    internal static void __ExceptionPtrDestroy(void* target)
    {
        *(long*)target = 0L;
    }
}
