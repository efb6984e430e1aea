/*
 * Finds the touch keyboard by its top-level window class and reports whether it is visible and
 * where it lies on screen. Each call looks the window up again, so no handle is kept between
 * calls.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Vellalor.belsaTro.AutoUpdater.Dialogs;
using Vellalor.belsaTro.AutoUpdater.Utils;

namespace Vellalor.belsaTro.AutoUpdater.OnScreenKeyboard
{
    /// <summary>
    /// The Windows touch keyboard's window.
    /// </summary>
    internal static class OnScreenKeyboard
    {
        private const string WINDOW_CLASS = "IPTip_Main_Window";

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool IsWindowVisible(IntPtr hwnd);

        public static bool Visible
        {
            get
            {
                // A null window name matches any title, so only the class decides.
                var hwnd = FindWindow(WINDOW_CLASS, null);
                return hwnd != IntPtr.Zero && IsWindowVisible(hwnd);
            }
        }

        public static bool TryGetBounds(out Rectangle bounds)
        {
            var rect = new RECT();
            var hwnd = FindWindow(WINDOW_CLASS, null);
            // Thanks to &&, GetWindowRect runs only when a window was found. A false return from
            // it also counts as not found.
            var found = hwnd != IntPtr.Zero && UpdateDialog.GetWindowRect(hwnd, ref rect);
            // RECT holds edges, not a size, hence FromLTRB: Left 0, Top 500, Right 1280, Bottom
            // 800 gives a 1280 by 300 rectangle.
            bounds = found ? Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom) : Rectangle.Empty;
            return found;
        }
    }
}
