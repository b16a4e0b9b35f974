// Stand-in for the host platform's window helpers: the window's Win32 handle.
using System;
using System.Windows;
using System.Windows.Interop;

namespace Lantedor
{
    public static class WindowExtensions
    {
        public static IntPtr GetHandle(this Window window) => new WindowInteropHelper(window).Handle;
    }
}
