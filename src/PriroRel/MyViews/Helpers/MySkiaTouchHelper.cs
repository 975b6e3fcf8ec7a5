using SkiaSharp.Views.Forms;
using System;

namespace PriroRel.MyViews.Helpers
{
    // Turns a Skia view's touches on and hands on press, move and release with x as a fraction of the view's width.
    // A mouse moving over the view without a press goes to MovingWithoutPress.
    internal class MySkiaTouchHelper
    {
        SKCanvasView _View;
        Action<float, SKTouchAction> _OnTouch;

        public event Action<float, SKTouchAction> MovingWithoutPress;

        public MySkiaTouchHelper(SKCanvasView view, Action<float, SKTouchAction> onTouch)
        {
            _View = view;
            _OnTouch = onTouch;
            _View.EnableTouchEvents = true;
            _View.Touch += View_Touch;
        }

        private void View_Touch(object sender, SKTouchEventArgs e)
        {
            var w = UIC.DisplayState.DipToPixels(_View.Width);
            var v = w > 0 ? e.Location.X / w : 0;
            switch (e.ActionType)
            {
                case SKTouchAction.Moved:
                    if (!e.InContact)
                    {
                        MovingWithoutPress?.Invoke(v, e.ActionType);
                        break;
                    }
                    goto case SKTouchAction.Pressed;
                case SKTouchAction.Pressed:
                case SKTouchAction.Released:
                    _OnTouch(v, e.ActionType);
                    e.Handled = true;
                    break;
            }
        }
    }
}
