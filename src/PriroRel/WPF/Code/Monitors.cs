/*
 * Lists the physical monitors through Win32 display enumeration and answers two placement
 * questions: which monitor holds a window's centre, and whether a rectangle touches any monitor.
 * Each query re-enumerates through GetScreens, which replaces the shared static list that the
 * enumeration callback appends to. Rectangles arrive in DIPs and are converted to pixels before
 * they are compared with monitor bounds.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using UIC;


using static PriroRel.WPF.Code.NativeMethods;

namespace PriroRel.WPF.Code
{
	static class Monitors
	{
		/// <summary>
		/// Monitor bounds in pixels as reported by GetMonitorInfo.
		/// </summary>
		internal sealed class Screen
		{
			internal bool IsPrimary;
			internal Int32 Left;
			internal Int32 Top;
			internal Int32 Width;
			internal Int32 Height;
			internal Screen(bool primary, Int32 x, Int32 y, Int32 w, Int32 h)
			{
				this.IsPrimary = primary;
				this.Left = x;
				this.Top = y;
				this.Width = w;
				this.Height = h;
			}
		}

		static List<Screen> Screens;

		internal static List<Screen> GetScreens()
		{
			Screens = new List<Screen>();
			NativeMethods.DisplayDevicesMethods.EnumMonitorsDelegate proc = MonitorEnumProc;
			NativeMethods.DisplayDevicesMethods.EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, proc, IntPtr.Zero);
			return Screens;
		}

		internal static Screen GetScreenForWindow(UICRect w)
		{
			List<Screen> monitors = GetScreens();
			if (monitors.Count == 1)
				return monitors[0];

			if (monitors.Count == 0) // To nigdy nie powinno się zdażyć, ale na wszelki wypadek...
				return new Screen(true, 0, 0, (int)SystemParameters.PrimaryScreenWidth, (int)SystemParameters.PrimaryScreenHeight);


			// The window centre decides the monitor. Edges count as inside, so a centre on a
			// shared border goes to whichever monitor was enumerated first.
			int centerX = DisplayState.DipToPixels(w.Left + w.Width / 2);
			int centerY = DisplayState.DipToPixels(w.Top + w.Height / 2);
			foreach (var item in monitors)
			{
				if (item.Left <= centerX && item.Left + item.Width >= centerX &&
					item.Top <= centerY && item.Top + item.Height >= centerY)
					return item;
			}

			return monitors[0];
		}

		internal static bool Check(UICRect rect)
		{
			// The start is inset by 20 pixels, while the end lands back at Left+Width. For
			// example, Left 100 and Width 300 give targetX 120 and targetEndX 400. A width of 20
			// pixels or less leaves no span and returns false.
			int targetX = DisplayState.DipToPixels(rect.Left) + 20;
			int targetY = DisplayState.DipToPixels(rect.Top) + 20;
			int targetEndX = DisplayState.DipToPixels(rect.Width) - 20 + targetX;
			int targetEndY = DisplayState.DipToPixels(rect.Height) - 20 + targetY;

			if (targetX >= targetEndX || targetEndY <= targetY)
				return false;

			foreach (var item in GetScreens())
			{
				int item_left = item.Left;
				int item_right = item_left + item.Width;
				int item_top = item.Top;
				int item_bottom = item_top + item.Height;
				if (item_top <= targetEndY && item_bottom >= targetY && item_right >= targetX && item_left <= targetEndX)
					return true;
			}

			return false;
		}

		private static bool MonitorEnumProc(IntPtr hMonitor, IntPtr hdcMonitor, ref NativeMethods.DisplayDevicesMethods.RECT rect, IntPtr dwData)
		{
			var mi = new NativeMethods.DisplayDevicesMethods.MONITORINFO();
			if (NativeMethods.DisplayDevicesMethods.GetMonitorInfo(hMonitor, mi))
			{
				// Bit 1 of dwFlags marks the primary monitor. Returning true keeps the enumeration
				// going so every monitor gets added.
				Screens.Add(new Screen((mi.dwFlags & 1) == 1, mi.rcMonitor.Left, mi.rcMonitor.Top, Math.Abs(mi.rcMonitor.Right - mi.rcMonitor.Left), Math.Abs(mi.rcMonitor.Bottom - mi.rcMonitor.Top)));
			}
			return true;
		}
	}
}
