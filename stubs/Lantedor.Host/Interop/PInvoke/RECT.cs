// Stand-in for the host platform's Win32 RECT interop structure.
using System.Runtime.InteropServices;

namespace Lantedor.Interop.PInvoke
{
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>The rectangle as position and size.</summary>
        public System.Windows.Rect Rect => new System.Windows.Rect(Left, Top, Right - Left, Bottom - Top);
    
        /// <summary>The left edge, as Win32 code names it.</summary>
        public int left => Left;

        /// <summary>The right edge, as Win32 code names it.</summary>
        public int right => Right;
    }
}
