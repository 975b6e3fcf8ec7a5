/*
 * Turns left-button presses and releases on one WPF element into touch and long-click events, with
 * every reported X shifted left by a fixed offset. The constructor subscribes to MouseDown and
 * MouseUp, and both handlers pass left-button events into OnMyTouch, which keeps the press
 * position between the two calls. DoneEvents unsubscribes, and after it OnMyTouch ignores every
 * call. A right-button press raises OnLongClick at once, with no duration check.
 */
using PriroRel.WPF.Code;
using System;
using System.Windows;
using System.Windows.Input;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Managers;

namespace PriroRel.WPF.Renderers.Helpers
{
    class MyLongPressDetector
    {
        private FrameworkElement _View = null;
        private double DELTA_X;
        private LongPressDurationDetector _LongPressDetector = new LongPressDurationDetector();
        /// <summary>
        /// Last press position with DELTA_X already subtracted from X; -1 until the first press.
        /// </summary>
        private double _DownX = -1, _DownY = -1;
        /// <summary>
        /// Allowed movement in DIP between press and release: one fiftieth of the main window's
        /// screen height, read once when the detector is built. For a height of 1080 it is 21.6.
        /// </summary>
        private double LONG_TOUCH_DELTA = AppWindowsManager.MainWindow.DisplayState.ScreenHeightDip / 50;

        public MyLongPressDetector(FrameworkElement view, double deltaX)
        {
            this.DELTA_X = deltaX;
            this._View = view;
            _View.MouseDown += _View_PointerPressed;
            _View.MouseUp += _View_PointerReleased;
        }

        public void DoneEvents()
        {
            _View.MouseDown -= _View_PointerPressed;
            _View.MouseUp -= _View_PointerReleased;
            this._View = null;
        }

        public delegate void OnLongClickHandler(double x, double y);
        public event OnLongClickHandler OnLongClick;
        public event OnLongClickHandler OnTouch;

        public void OnMyTouch(object sender, MouseEventArgs e, EMyTouchAction action)
        {
            if(_View == null)
            {
                return;
            }

            // Position is taken relative to the watched element, not the sender.
            Point p = e.GetPosition(_View);

            switch (action)
            {
                case EMyTouchAction.DOWN:
                    _LongPressDetector.OnDown();
                    // Example: with DELTA_X 10, a press at (110, 50) stores (100, 50), and OnTouch
                    // receives those values.
                    _DownX = p.X - DELTA_X;
                    _DownY = p.Y;
                    if (OnTouch != null)
                    {
                        OnTouch(_DownX, _DownY);
                    }
                    break;

                case EMyTouchAction.RESET:
                    _LongPressDetector.Reset();
                    break;

                case EMyTouchAction.MOVE:
                    break;

                case EMyTouchAction.UP:
                    {
                        // Both positions are shifted by DELTA_X, so the offset cancels out. A
                        // release at (115, 52) after the press above gives er_x 5 and er_y 2.
                        double er_x = p.X - DELTA_X - _DownX;
                        double er_y = p.Y - _DownY;


                        double d_x = Math.Abs(er_x);
                        double d_y = Math.Abs(er_y);

                        // Inside the tolerance the release is marked handled even when the
                        // detector reports no long press. Only releases that moved farther pass on
                        // unhandled.
                        if (d_x < LONG_TOUCH_DELTA && d_y < LONG_TOUCH_DELTA)
                        {
                            if (_LongPressDetector.OnUp())
                            {
                                if (OnLongClick != null)
                                {
                                    // The long click reports where the press started, not where it
                                    // ended.
                                    OnLongClick(_DownX, _DownY);
                                }
                            }

                            e.Handled = true;
                        }
                    }
                    break;
            }
        }

        private void _View_PointerReleased(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                OnMyTouch(sender, e, EMyTouchAction.UP);
            }
        }

        private void _View_PointerPressed(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                OnMyTouch(sender, e, EMyTouchAction.DOWN);
            }
            else
            {
                if (e.ChangedButton == MouseButton.Right)
                {
                    if (OnLongClick != null)
                    {
                        // The right-button position gets the same DELTA_X shift as left-button
                        // presses.
                        Point p = e.GetPosition(_View);
                        OnLongClick(p.X - DELTA_X, p.Y);
                    }
                }
            }
        }
    }
}
