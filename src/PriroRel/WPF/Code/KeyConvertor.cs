/*
 * Maps WPF key events to MyKeycode: arrows, Enter, Escape and Backspace as BACK, the page keys and
 * the Apps key, with top-row and numpad digits treated alike.
 */
using System.Windows.Input;
using UIC.Actions;

namespace PriroRel.WPF.Code
{
	// WPF's keys as the app's key codes.
	static class KeyConvertor
	{
		public static MyKeycode ToCPC(KeyEventArgs e)
		{
			// With Alt held, WPF reports Key.System and puts the real key in SystemKey, so that
			// one is mapped.
			return KeyToCPC(e.Key == Key.System ? e.SystemKey : e.Key);
		}

		// The Key→MyKeycode table; a key not in it is None.
		public static MyKeycode KeyToCPC(Key k)
		{
			switch (k)
			{
				case Key.Left: return MyKeycode.DPAD_LEFT;
				case Key.Right: return MyKeycode.DPAD_RIGHT;
				case Key.Up: return MyKeycode.DPAD_UP;
				case Key.Down: return MyKeycode.DPAD_DOWN;
				case Key.Enter: return MyKeycode.ENTER;
				case Key.Escape:
				case Key.Back: return MyKeycode.BACK;
				case Key.PageUp: return MyKeycode.PageUp;
				case Key.PageDown: return MyKeycode.PageDown;
				case Key.Apps: return MyKeycode.MENU;
			}
			if (k >= Key.D0 && k <= Key.D9)
				return MyKeycode.VK_NUM_0 + (k - Key.D0);
			if (k >= Key.NumPad0 && k <= Key.NumPad9)
				return MyKeycode.VK_NUM_0 + (k - Key.NumPad0);
			return MyKeycode.None;
		}
	}
}
