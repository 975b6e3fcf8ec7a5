/*
 * Connects a native WPF control to its Forms-side helper, turning mouse, key and focus events into
 * calls on FormsMyControlHelper: touch callbacks with an action code, press-effect calls, clicks
 * and context-menu requests. The constructor reads the helper's flags once to decide which
 * handlers to attach, and ResetControl reads them again to detach the mouse handlers, so the flags
 * should match between the two calls. A left press starts the long-press detector; the next
 * release raises either the context menu or a click, then resets the detector. MyCurrentFocus is
 * static and shared by every instance, so a focus change in one control steers the GotFocus
 * handling of all others.
 */
using PriroRel.Code;
using PriroRel.FtvAppWindows;
using PriroRel.WPF.Code;
using JalneRia;
using System.Windows;
using System.Windows.Input;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Epg;
using UIC.Helpers;
using UIC.Managers;
using FormsFrameworkElement = Xamarin.Forms.View;
using FtvControlNavigationHelper = PriroRel.MyViews.Helpers.FormsMyControlHelper;
using FtvNativeFocusAPI = PriroRel.MyViews.Helpers.INativeFocusAPI;


namespace PriroRel.WPF.Renderers.Helpers
{
    class RendererNavigationHelper : FtvNativeFocusAPI
    {
        FormsFrameworkElement _View;
        FrameworkElement _Control;
        public FtvControlNavigationHelper _FormsMyControlHelper;
        /// <summary>
        /// Element that last gained focus through stOnFocusChanged; it keeps its value when focus
        /// is lost.
        /// </summary>
        public static FrameworkElement MyCurrentFocus = null;
        LongPressDurationDetector _LongPressDetector = new LongPressDurationDetector();

        public RendererNavigationHelper(FrameworkElement control, FormsFrameworkElement v, FtvControlNavigationHelper helper)
        {
            _View = v;
            _Control = control;
            _FormsMyControlHelper = helper;
            // Focusable and the GotFocus subscription follow IsFocusable only at construction;
            // EnableFocusable later changes only hit testing.
            _Control.Focusable = _FormsMyControlHelper.IsFocusable;
            if (_FormsMyControlHelper.IsFocusable)
            {
                _Control.GotFocus += _Control_GotFocus;
            }

            // KeyDown is attached in every case, whatever the other flags say.
            _Control.KeyDown += Control_KeyPress;

            // With bClickMyGesture set, no mouse handlers are attached here.
            if (!_FormsMyControlHelper.bClickMyGesture)
            {
                if (_FormsMyControlHelper.IsTouchNeeded || _FormsMyControlHelper.IsPressEffect || _FormsMyControlHelper.IsClickable || _FormsMyControlHelper.IsTouchNeeded)
                {
                    // The Forms view must take input for the native mouse handlers to fire.
                    _View.InputTransparent = false;
                    _Control.MouseDown += _Control_PointerPressed;
                    _Control.MouseUp += _Control_PointerReleased;
                    _Control.MouseLeave += _Control_MouseLeave;

                    if (_FormsMyControlHelper.IsTouchNeeded)
                    {
                        // Move events are forwarded only while the left button is down (see
                        // _Control_PointerMoved).
                        _Control.MouseMove += _Control_PointerMoved;
                    }
                }
            }
        }

        public bool IsTouchOrClickNeeded()
        {
            return _FormsMyControlHelper.IsTouchNeeded || _FormsMyControlHelper.IsPressEffect || _FormsMyControlHelper.IsClickable;
        }

        public void ResetControl()
        {
            if (!_FormsMyControlHelper.bClickMyGesture)
            {
                if (_FormsMyControlHelper.IsTouchNeeded || _FormsMyControlHelper.IsPressEffect || _FormsMyControlHelper.IsClickable)
                {
                    _Control.MouseDown -= _Control_PointerPressed;
                    _Control.MouseUp -= _Control_PointerReleased;
                    _Control.MouseLeave -= _Control_MouseLeave;

                    if (_FormsMyControlHelper.IsTouchNeeded)
                    {
                        _Control.MouseMove -= _Control_PointerMoved;
                    }
                }
            }
        }

        private bool DoMyTouchDip(Point p, EMyTouchAction ev)
        {
            // Without a touch callback the event counts as not consumed, so callers that use the
            // return value leave it unhandled.
            if (_FormsMyControlHelper.MyTouchDip == null)
            {
                return false;
            }

            // Coordinates are relative to the native control and narrowed to float.
            return _FormsMyControlHelper.MyTouchDip((float)p.X, (float)p.Y, ev);
        }


        private void _Control_PointerMoved(object sender, MouseEventArgs e)
        {
            if (_FormsMyControlHelper.IsTouchNeeded)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Point p = e.GetPosition(_Control);

                    DoMyTouchDip(p, EMyTouchAction.MOVE);
                    e.Handled = true;
                }
            }
        }

        private void _Control_PointerReleased(object sender, MouseButtonEventArgs e)
        {
            bool bwasContextMenu = false;
            if (e.ChangedButton == MouseButton.Left)
            {
                if(_FormsMyControlHelper.IsCallContextMenu)
                {
                    // A long press here takes precedence over the click further down:
                    // bwasContextMenu blocks CallClick2 for this release.
                    if(_LongPressDetector.OnUp())
                    {
                        _FormsMyControlHelper.RaiseCallContextMenu(EpgListModel.EClickSource.LongTouch);
                        e.Handled = true;
                        bwasContextMenu = true;
                    }
                }
            }

            if (_FormsMyControlHelper.IsTouchNeeded)
            {
                Point p = e.GetPosition(_Control);

                EMyTouchAction t = EMyTouchAction.NONE;

                if (e.ChangedButton == MouseButton.Left)
                {
                    t = EMyTouchAction.UP;
                }
                else if(!FtvPopupMenus.IsPossible)
                {
                    if (e.ChangedButton == MouseButton.Right)
                    {
                        t = EMyTouchAction.RIGHT_BUTTON_UP;
                    }
                }

                if(t != EMyTouchAction.NONE)
                {
                    DoMyTouchDip(p, t);
                    e.Handled = true;
                }
            }

            if (_FormsMyControlHelper.IsPressEffect)
            {
                // The press effect is released for every button, not only the left one.
                _FormsMyControlHelper.OnReleased(false);
            }
            if (e.ChangedButton == MouseButton.Left)
            {
                if (_FormsMyControlHelper.IsClickable && !bwasContextMenu)
                {
                    if (_FormsMyControlHelper.IsClickable)
                    {
                        _FormsMyControlHelper.CallClick2();
                        e.Handled = true;
                    }
                }
            }

            // Every release clears the detector, so a press that did not end in a context menu
            // cannot carry over to the next one.
            _LongPressDetector.Reset();
        }

        private void _Control_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the control always ends the press effect, since the matching release may
            // never arrive on this element.
            _FormsMyControlHelper.OnReleased(false);

            if (_FormsMyControlHelper.IsTouchNeeded)
            {
                Point p = e.GetPosition(_Control);
                // Handled comes from the callback's result, so an unconsumed RESET still routes
                // up.
                e.Handled = DoMyTouchDip(p, EMyTouchAction.RESET);
            }
        }

        private void _Control_Holding(object sender, MouseButtonEventArgs e)
        {
            _FormsMyControlHelper.RaiseCallContextMenu(EpgListModel.EClickSource.LongTouch);
            e.Handled = true;
        }


        private void _Control_PointerPressed(object sender, MouseButtonEventArgs e)
        {

            // The right-button context menu opens on press, while the long-touch one opens on
            // release.
            if (e.ChangedButton == MouseButton.Right)
            {
                if (_FormsMyControlHelper.IsCallContextMenu)
                {
                    _FormsMyControlHelper.RaiseCallContextMenu(EpgListModel.EClickSource.Right_Button);
                    e.Handled = true;
                }
            }

            if(e.ChangedButton == MouseButton.Left)
            {
                _LongPressDetector.OnDown();
            }

            if (_FormsMyControlHelper.IsTouchNeeded)
            {
                Point p = e.GetPosition(_Control);

                EMyTouchAction t = EMyTouchAction.NONE;

                if (e.ChangedButton == MouseButton.Left)
                {
                    // WPF's ClickCount turns a second quick press into DOUBLE_CLICK instead of
                    // DOWN.
                    t = (e.ClickCount > 1) ? EMyTouchAction.DOUBLE_CLICK : EMyTouchAction.DOWN;
                }
                else if(!FtvPopupMenus.IsPossible)
                {
                    if (e.ChangedButton == MouseButton.Right)
                    {
                        t = EMyTouchAction.RIGHT_BUTTON_DOWN;
                    }
                }

                // The callback is called even with NONE, for example on a middle-button press, but
                // then the event is not marked handled.
                DoMyTouchDip(p, t);
                e.Handled = (t != EMyTouchAction.NONE);
            }

            if (_FormsMyControlHelper.IsPressEffect)
            {
                _FormsMyControlHelper.OnPressed(false);
            }


            if (_FormsMyControlHelper.IsFocusable)
            {
                // Focusable controls also call OnPressed, so with both flags set it runs twice for
                // one press.
                _FormsMyControlHelper.OnPressed(false);
                // Assumes the current window is an AppWindowForms. Focus is requested through its
                // FocusManager on the Forms view, not directly on the native control.
                if((UIC.AppWindows.AppWindowsManager.CurrentWindow as AppWindowForms).FocusManager.IsPossibleFocusable(_View))
                {
                    (UIC.AppWindows.AppWindowsManager.CurrentWindow as AppWindowForms).FocusManager.DoRequestFocus(_View);
                }
            }

            // Ha eddig jutottunk akkor ez a handled
            if (_FormsMyControlHelper.IsClickable)
            {
                // A clickable control stops the press from routing up, so a parent does not also
                // react to it.
                e.Handled = true;
            }
        }

        public void EnableFocusable(bool v)
        {
            _FormsMyControlHelper.IsFocusable = v;
            // Only hit testing follows the flag here; the control's Focusable property and the
            // GotFocus subscription keep what the constructor set.
            _Control.IsHitTestVisible = _FormsMyControlHelper.IsFocusable;
        }

        private void _Control_Click(object sender, System.EventArgs e)
        {
            if (_FormsMyControlHelper != null)
            {
                _FormsMyControlHelper.CallClick2();
            }
        }

        public void INativeFocusAPI_OnFocusChanged(bool hasFocus)
        {
            // Called through INativeFocusAPI when the Forms side changes focus; passes the native
            // control to the static routine.
            stOnFocusChanged(_Control, hasFocus);
        }

        static public void stOnFocusChanged(FrameworkElement view, bool hasFocus)
        {
            // Any exception from focusing or scrolling is swallowed, and MyCurrentFocus stays
            // updated.
            try
            {
                if (view != null)
                {
                    if (hasFocus)
                    {
                        // Recorded before Focus is called, so a GotFocus raised by Focus sees this
                        // element as the current one and does nothing.
                        MyCurrentFocus = view;

                        view.Focus();

                        MyCurrentFocus.BringIntoView();
                    }
                }
            }
            catch
            {

            }
        }

        public static void _Control_GotFocus(object sender, RoutedEventArgs e)
        {
            // Az aktációk alatt másik FRAME-re fura rámennie a focusuak. Azt ellensúlyozzuk, hogy visszatesszük
            if (sender != MyCurrentFocus)
            {
                // Serialises with other code that locks the FocusManager's csCurrentFocus object;
                // assumes the current window is an AppWindowForms.
                lock ((AppWindowsManager.CurrentWindow as AppWindowForms).FocusManager.csCurrentFocus)
                {
                    // Whichever way IsReallyFocused answers, focus is pushed back to
                    // MyCurrentFocus when one is recorded.
                    if ((AppWindowsManager.CurrentWindow as AppWindowForms).FocusManager.IsReallyFocused())
                    {
                        if (MyCurrentFocus != null)
                        {
                            MyCurrentFocus.Focus();
                        }
                    }
                    else
                    {
                        if (MyCurrentFocus != null)
                        {
                            MyCurrentFocus.Focus();
                        }
                    }
                }
            }
        }


        private void Control_KeyPress(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Repeat count is 1 for an auto-repeated key and 0 otherwise. Handled takes
            // CallKeyPress's result, so unconsumed keys keep routing.
            UICKeyEventArgs keyev = new UICKeyEventArgs(KeyConvertor.ToCPC(e), (e.IsRepeat == true) ? 1 : 0, true);
            e.Handled = _FormsMyControlHelper.CallKeyPress(keyev);
        }
    }
}
