/*
 * Forwards WPF mouse enter, leave and left-button events from a Forms view's native element to a
 * FormsMyControlHelper. The native element is not available at construction, so the handler waits
 * for a SizeChanged where a renderer and element exist. There it hooks the mouse events and stops
 * listening to SizeChanged. Dispose removes whatever was hooked.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Platform.WPF;

using PriroRel.MyViews;
using PriroRel.MyViews.Helpers;

namespace PriroRel.Renderers
{
	class MouseOverHandler : IDisposable
	{
		FrameworkElement _Control;
		FormsMyControlHelper _ViewBackgroundHelper;
		View _View;

		public MouseOverHandler(View view, FormsMyControlHelper bg)
		{
			this._View = view;
			view.SizeChanged += View_SizeChanged;
			this._ViewBackgroundHelper = bg;
		}

		void View_SizeChanged(object sender, EventArgs e)
		{
			var renderer = Platform.GetRenderer(_View);
			// With no renderer yet, the next SizeChanged tries again.
			if (renderer == null) return;
			var fe = renderer.GetNativeElement();
			if (fe != null)
			{
				_Control = fe;
				// Unsubscribing here makes the hookup happen at most once per handler.
				_View.SizeChanged -= View_SizeChanged;
				_Control.MouseEnter += Control_MouseEnter;
				_Control.MouseLeave += Control_MouseLeave;
				_Control.MouseLeftButtonDown += _Control_MouseLeftButtonDown;
				_Control.MouseLeftButtonUp += _Control_MouseLeftButtonUp;
			}
		}

		public void Dispose()
		{
			_View.SizeChanged -= View_SizeChanged;
			// _Control stays null if no SizeChanged ever found a native element, leaving nothing
			// to unhook.
			if (_Control != null)
			{
				_Control.MouseEnter -= Control_MouseEnter;
				_Control.MouseLeave -= Control_MouseLeave;
				_Control.MouseLeftButtonDown -= _Control_MouseLeftButtonDown;
				_Control.MouseLeftButtonUp -= _Control_MouseLeftButtonUp;
			}
		}

		void Control_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			this._ViewBackgroundHelper.OnMouseOverLeave();
		}

		void Control_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			this._ViewBackgroundHelper.OnMouseOverEnter();
		}

		void _Control_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			_ViewBackgroundHelper.OnPressed(true);
		}

		void _Control_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			_ViewBackgroundHelper.OnReleased(true);
		}
	}
}
