/*
 * Reads and changes Windows system metrics through user32. The scroll bar width comes from
 * GetSystemMetrics. Changes go through SystemParametersInfo: the whole NONCLIENTMETRICS block is
 * read, one field is changed and the block is written back. Failed calls throw Win32Exception.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace System.Native
{
    /// <summary>
    /// Windows' system metrics (user32).
    /// </summary>
    public static class SystemMetrics
    {
        private const int SM_CXVSCROLL = 2;
        private const int SPI_GETNONCLIENTMETRICS = 0x29;
        private const int SPI_SETNONCLIENTMETRICS = 0x2A;
        private const int SPIF_UPDATEINIFILE_SENDCHANGE = 0x3;

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int index);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SystemParametersInfo(int action, int param, ref NONCLIENTMETRICS metrics, int winIni);

        public static int VerticalScrollBarWidth
        {
            get { return GetSystemMetrics(SM_CXVSCROLL); }
            set
            {
                // Reading first lets the write-back keep every other metric as it is.
                var metrics = NonClientMetrics;
                metrics.iScrollWidth = value;
                Set(metrics);
            }
        }

        public static int HorizontalScrollBarHeight
        {
            set
            {
                var metrics = NonClientMetrics;
                metrics.iScrollHeight = value;
                Set(metrics);
            }
        }

        public static NONCLIENTMETRICS NonClientMetrics
        {
            get
            {
                // cbSize must hold the struct's marshalled size before the call, and the same
                // value goes in as the param argument.
                var metrics = new NONCLIENTMETRICS { cbSize = Marshal.SizeOf(typeof(NONCLIENTMETRICS)) };
                if (!SystemParametersInfo(SPI_GETNONCLIENTMETRICS, metrics.cbSize, ref metrics, 0))
                    throw new Win32Exception();
                return metrics;
            }
        }

        private static void Set(NONCLIENTMETRICS metrics)
        {
            // The flag constant's name asks Windows to save the change and notify other windows. A
            // failure throws Win32Exception with the last error, which SetLastError keeps.
            if (!SystemParametersInfo(SPI_SETNONCLIENTMETRICS, metrics.cbSize, ref metrics, SPIF_UPDATEINIFILE_SENDCHANGE))
                throw new Win32Exception();
        }
    }

    /// <summary>
    /// The fields' order and types must match the native structure, because SystemParametersInfo
    /// reads and writes it by layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct NONCLIENTMETRICS
    {
        public int cbSize, iBorderWidth, iScrollWidth, iScrollHeight, iCaptionWidth, iCaptionHeight;
        public LOGFONT lfCaptionFont;
        public int iSmCaptionWidth, iSmCaptionHeight;
        public LOGFONT lfSmCaptionFont;
        public int iMenuWidth, iMenuHeight;
        public LOGFONT lfMenuFont, lfStatusFont, lfMessageFont;
        public int iPaddedBorderWidth;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct LOGFONT
    {
        public int lfHeight, lfWidth, lfEscapement, lfOrientation, lfWeight;
        public byte lfItalic, lfUnderline, lfStrikeOut, lfCharSet, lfOutPrecision, lfClipPrecision, lfQuality, lfPitchAndFamily;
        /// <summary>
        /// The face name is marshalled inline as a fixed 32-character buffer, so LOGFONT keeps its
        /// native size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string lfFaceName;
    }
}
