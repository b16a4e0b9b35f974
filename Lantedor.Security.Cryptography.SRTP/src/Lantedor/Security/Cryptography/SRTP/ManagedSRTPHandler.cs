/*
 * Owns one native TSRTPHandler through a raw pointer. The constructor gets memory from
 * Module1.@new, constructs the handler in it and then calls Initialize, while Dispose tears it
 * down with DestroyHandler followed by Module1.delete. Allocation and release pass the same size,
 * 4u, so the two must change together. Each native call is followed by GC.KeepAlive(this), so the
 * object stays reachable while the pointer is in use.
 */
using System;
using System.Runtime.ExceptionServices;

namespace Lantedor.Security.Cryptography.SRTP
{
    /// <summary>
    /// Managed wrapper for the Lantedor SRTP cryptography library
    /// Handles the interface and conversion between a C# application and the native c++ library
    /// </summary>
    public class ManagedSRTPHandler : IDisposable
    {
        private unsafe TSRTPHandler* m_pCppSRTPHandler;

        /// <summary>
        /// ManagedSRTPHandler constructor
        /// </summary>
        public unsafe ManagedSRTPHandler()
        {
            TSRTPHandler* memory = (TSRTPHandler*)Module1.@new(4u);
            bool constructed = false;
            TSRTPHandler* handler;
            try
            {
                // A null allocation gives a null handler instead of a construction call, and the
                // later methods check for null and then do nothing.
                handler = memory != null ? Module1.ConstructHandler(memory) : null;
                constructed = true;
            }
            finally
            {
                // Reached only when ConstructHandler throws, so the raw memory is released before
                // the exception propagates.
                if (!constructed)
                {
                    Module1.delete(memory, 4u);
                }
            }

            m_pCppSRTPHandler = handler;

            this.Initialize();
            GC.KeepAlive(this);
        }

        protected unsafe void UnmanagedDispose(bool disposing)
        {
            TSRTPHandler* pCppSRTPHandler = m_pCppSRTPHandler;
            if (pCppSRTPHandler != null)
            {
                Module1.DestroyHandler(pCppSRTPHandler);
                Module1.delete(pCppSRTPHandler, 4u);
            }
            // Clearing the field makes a second Dispose call do nothing.
            m_pCppSRTPHandler = null;
            GC.KeepAlive(this);
        }

        private unsafe SrtpResultCode Initialize()
        {
            SrtpResultCode cppReturn = SrtpResultCode.Ok;
            TSRTPHandler* pCppSRTPHandler = m_pCppSRTPHandler;
            if (pCppSRTPHandler != null)
            {
                // The native int is cast straight to SrtpResultCode, so native codes must match
                // that enum's numbers.
                cppReturn = (SrtpResultCode)(int)Module1.InitializeHandler(pCppSRTPHandler);
            }
            GC.KeepAlive(this);
            return cppReturn;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // do deterministic cleanup here
                UnmanagedDispose(true);
            }
            else
            {
                // do non-deterministic cleanup here
                UnmanagedDispose(false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
