using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace System.Native
{
    public static class Win32
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetSystemTime(ref SYSTEMTIME time);

        /// <summary>
        /// Finds the files that match the pattern of the path's last part, in its folder and, with
        /// <see cref="SearchOption.AllDirectories" />, below.
        /// </summary>
        public static IEnumerable<FileInfo> FindFileInfos(string pathWithPattern, SearchOption searchOption)
        {
            return new DirectoryInfo(Path.GetDirectoryName(pathWithPattern)).EnumerateFiles(Path.GetFileName(pathWithPattern), searchOption);
        }

        /// <summary>
        /// Sets the system clock to the given UTC time.
        /// </summary>
        public static void SetSystemTime(DateTime utcTime)
        {
            var time = new SYSTEMTIME
            {
                Year = (short)utcTime.Year, Month = (short)utcTime.Month, DayOfWeek = (short)utcTime.DayOfWeek, Day = (short)utcTime.Day,
                Hour = (short)utcTime.Hour, Minute = (short)utcTime.Minute, Second = (short)utcTime.Second, Milliseconds = (short)utcTime.Millisecond
            };
            if (!SetSystemTime(ref time))
                throw new Win32Exception();
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public short Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds;
        }
    }
}
