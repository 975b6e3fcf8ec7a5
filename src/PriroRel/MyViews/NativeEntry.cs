using System;
using CPC;
using PriroRel.MyViews.Helpers;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Helpers;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// The app's text box: focusable, its keys (from the focus manager) raised as MyKeyPress, the keyboard's
	// actions (Done, Next, Search…) as MyEditAction, focus changes as MyFocusChange.
	class NativeEntry : Entry
	{
		public FormsMyControlHelper _FormsMyControlHelper;
		public readonly AppWindow OwnerAppWindow;

		// A device with a real keyboard: no on-screen keyboard is asked for.
		public bool bNotShowVirtualKeyboard;

		public event Func<EImeAction, bool, bool> MyEditAction;
		public event Action<bool> MyFocusChange;
		public event EventHandler<MyExtKeyPressEventArgs> MyKeyPress;

		// A key for the entry; a handler sets Handled when it took it.
		public class MyExtKeyPressEventArgs : EventArgs
		{
			public readonly UICKeyEventArgs UicArgs;
			public bool Handled;

			public MyExtKeyPressEventArgs(UICKeyEventArgs args)
			{
				UicArgs = args;
			}
		}

		public NativeEntry(AppWindow o)
		{
			OwnerAppWindow = o;
			_FormsMyControlHelper = new FormsMyControlHelper(this, JalneRia.MyColors.EditorBackColor, true);
			_FormsMyControlHelper.MyKeyPress += OnMyKeyPress;
			BackgroundColor = JalneRia.MyColors.EditorBackColor;
			TextColor = JalneRia.MyColors.EditorTextColor;
			Focused += (s, e) => MyFocusChange?.Invoke(true);
			Unfocused += (s, e) => MyFocusChange?.Invoke(false);
			Completed += (s, e) => OnEditAction(EImeAction.Done, true);
		}

		void OnMyKeyPress(object sender, UICKeyEventArgs args, ref bool handled)
		{
			var ev = new MyExtKeyPressEventArgs(args);
			MyKeyPress?.Invoke(this, ev);
			handled = ev.Handled;
		}

		// An action of the keyboard (the renderer's IME, or Enter).
		public bool OnEditAction(EImeAction act, bool isDown)
		{
			return MyEditAction != null && MyEditAction(act, isDown);
		}

		public void SetSelection(int start, int end)
		{
			CursorPosition = start;
			SelectionLength = end - start;
		}

		public void SetSelection(int position)
		{
			CursorPosition = position;
			SelectionLength = 0;
		}

		// What the platform's keyboard is shown for.
		public object GetKeybordObject()
		{
			return this;
		}
	}
}
