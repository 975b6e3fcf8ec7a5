/*
 * Declares the user32 interop for listing the desktop's monitors: EnumDisplayMonitors calls the
 * delegate once per monitor with its handle, and GetMonitorInfo fills a MONITORINFO with that
 * monitor's bounds and work area.
 */
using System;
using System.Runtime.InteropServices;

namespace PriroRel.WPF.Code
{
	// The Win32 calls the WPF code makes: the monitors of the desktop (Monitors).
	static class NativeMethods
	{
		internal static class DisplayDevicesMethods
		{
			[StructLayout(LayoutKind.Sequential)]
			internal struct RECT
			{
				public int Left;
				public int Top;
				public int Right;
				public int Bottom;
			}

			[StructLayout(LayoutKind.Sequential)]
			internal class MONITORINFO
			{
				/// <summary>
				/// GetMonitorInfo fails unless cbSize holds the structure's size, so every new
				/// instance carries it already.
				/// </summary>
				public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
				public RECT rcMonitor;
				public RECT rcWork;
				public int dwFlags;
			}

			internal delegate bool EnumMonitorsDelegate(IntPtr hMonitor, IntPtr hdcMonitor, ref RECT rect, IntPtr dwData);

			[DllImport("user32.dll")]
			internal static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, EnumMonitorsDelegate lpfnEnum, IntPtr dwData);

			[DllImport("user32.dll")]
			internal static extern bool GetMonitorInfo(IntPtr hMonitor, [In, Out] MONITORINFO lpmi);
		}
	}
}
