/*
 * Small helpers that own native memory and release it on Dispose. strdup_wrapper copies a managed
 * string into unmanaged UTF-16 memory, writes that address through the caller's pointer and frees
 * it once. delete_me_wrapper passes its pointer to Module1.FreeString. marshal_context keeps such
 * objects in _clean_up_list and disposes each IDisposable entry when it is disposed itself, so any
 * pointer handed out stays valid until the context goes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        public static bool _Needs_Context = true;
    }

    /// <summary>
    /// Releases _ptr through Module1.FreeString on both dispose paths.
    /// </summary>
    internal class delete_me_wrapper : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        private unsafe void FreePointer()
        {
            Module1.FreeString(_ptr);
            GC.KeepAlive(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose(bool disposing)
        {
            // Both branches end in the same FreeString call; the false branch just reaches it
            // through FreePointer.
            if (disposing)
            {
                Module1.FreeString(_ptr);
                GC.KeepAlive(this);
            }
            else
            {
                FreePointer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class strdup_wrapper : context_node_base, IDisposable
    {
        private IntPtr _ip;

        public unsafe strdup_wrapper(char** _to_object, string _from_object)
        {
            // Memory from StringToHGlobalUni must be released with FreeHGlobal; a null string
            // gives IntPtr.Zero, which free then skips.
            IntPtr _tmp = Marshal.StringToHGlobalUni(_from_object);
            _ip = _tmp;
            *_to_object = (char*)_ip.ToPointer();
        }

        private void free()
        {
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
                // Zeroing the handle makes repeated Dispose calls harmless.
                _ip = IntPtr.Zero;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            free();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        private void CleanUp()
        {
            foreach (object item in _clean_up_list)
            {
                // Entries that do not implement IDisposable are left alone.
                IDisposable id = item as IDisposable;
                if (id != null)
                {
                    id.Dispose();
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
