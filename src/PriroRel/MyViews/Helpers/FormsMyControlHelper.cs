/*
 * Keeps a view's pressed, focused and mouse-over flags; each press, focus and mouse-over call
 * recomputes the background in UpdateColor, starting from the normal colour given at construction.
 * Clicks, context menu requests and keys are only relayed: the renderer calls CallClick2,
 * RaiseCallContextMenu or CallKeyPress. IsClickable, IsCallContextMenu and IsTouchNeeded tell the
 * renderer whether anyone listens.
 */
using JalneRia;
using System;
using UIC.Actions;
using UIC.Helpers;
using Xamarin.Forms;

namespace PriroRel.MyViews.Helpers
{
    // What a view asks of its renderer: focusable or not, its click, keys and touches, and the press, focus and
    // mouse-over effects, which paint the view's background (through IChangeColor when it paints its own)
    // with the pressed, focused or mouse-over colour and back.
    public class FormsMyControlHelper
    {
        /// <summary>
        /// The ref flag is passed to each subscriber in turn, so a later handler sees what an
        /// earlier one set.
        /// </summary>
        public delegate void MyKeyPressHandler(object sender, UICKeyEventArgs args, ref bool handled);

        View _View;
        Color _NormalColor;
        bool _bPressed;
        bool _bFocused;
        bool _bMouseOver;

        public bool IsFocusable;
        public bool IsPressEffect = true;
        public bool IsFocusEffect = true;
        public bool bClickMyGesture;

        public event Action Click;
        // A long touch or the right button asks for the view's context menu.
        public event Action<UIC.Epg.EpgListModel.EClickSource> CallContextMenu;
        public event MyKeyPressHandler MyKeyPress;
        public Func<float, float, EMyTouchAction, bool> MyTouchDip;

        public FormsMyControlHelper(View view, Color color, bool isFocusable = false)
        {
            _View = view;
            _NormalColor = color;
            IsFocusable = isFocusable;
        }

        public bool IsClickable { get { return Click != null; } }

        public bool IsTouchNeeded { get { return MyTouchDip != null; } }

        public void CallClick2()
        {
            Click?.Invoke();
        }

        public bool IsCallContextMenu { get { return CallContextMenu != null; } }

        public void RaiseCallContextMenu(UIC.Epg.EpgListModel.EClickSource source)
        {
            CallContextMenu?.Invoke(source);
        }

        public bool CallKeyPress(UICKeyEventArgs args)
        {
            // handled starts false and becomes true only if some subscriber sets it; with no
            // subscribers the key counts as not handled.
            bool handled = false;
            MyKeyPress?.Invoke(_View, args, ref handled);
            return handled;
        }

        public void OnPressed(bool isMouse)
        {
            _bPressed = true;
            UpdateColor();
        }

        public void OnReleased(bool isMouse)
        {
            _bPressed = false;
            UpdateColor();
        }

        public void OnFocused3(bool hasFocus)
        {
            _bFocused = hasFocus;
            UpdateColor();
        }

        public void OnMouseOverEnter()
        {
            _bMouseOver = true;
            UpdateColor();
        }

        public void OnMouseOverLeave()
        {
            _bMouseOver = false;
            // Leaving also clears the pressed state, so a press that ends outside the view does
            // not keep the pressed colour.
            _bPressed = false;
            UpdateColor();
        }

        void UpdateColor()
        {
            var color = _NormalColor;
            // Pressed wins over focused, and focused over mouse-over; mouse-over follows
            // IsPressEffect, not a flag of its own. Example: focused and hovered with
            // IsFocusEffect off and IsPressEffect on gives MouseOverColor; with both effects off,
            // it gives the normal colour.
            if (_bPressed && IsPressEffect)
                color = MyColors.PressedColor;
            else if (_bFocused && IsFocusEffect)
                color = MyColors.FocusedColor;
            else if (_bMouseOver && IsPressEffect)
                color = MyColors.MouseOverColor;

            var changeColor = _View as IChangeColor;
            if (changeColor != null)
                changeColor.MySetBackgroundColor(color);
            else
                _View.BackgroundColor = color;
        }
    }
}
