/*
 * Holds a window's bounds and WindowState so the window can be restored later. Rect packs and
 * unpacks the four coordinates and leaves windowState untouched.
 */
using System.Windows;
using System.Windows.Interop;
using com.sap.nw.nwbc.util;
using com.sap.nw.nwbc.util.trace;

namespace com.sap.nw.nwbc.settings
{
    internal class WindowRestoreState
    {
        internal double              left        = 0;
        internal double              top         = 0;
        internal double              width       = 0;
        internal double              height      = 0;
        internal WindowState         windowState = WindowState.Normal;

        public Rect Rect
        {
            get
            {
                return new Rect(left, top, width, height);
            }
            set
            {
                left   = value.Left;
                top    = value.Top;
                width  = value.Width;
                height = value.Height;
            }
        }

        public override string ToString()
        {
            // The casts truncate toward zero, so a left of 10.7 and a width of 800.5 print as 10
            // and 800.
            return $"{(int)left}/{(int)top} {(int)width}x{(int)height} ({windowState})";
        }
    }
}
