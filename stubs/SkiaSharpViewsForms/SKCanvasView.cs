// Stand-in for SkiaSharp.Views.Forms (not served here): the Forms view that SkiaSharp draws on. On InvalidateSurface
// and on a new size it paints onto a real SKSurface of its size (one pixel a unit); touches come from the platform
// through ISKCanvasViewController.OnTouch, as its renderer hands them, and reach Touch only with EnableTouchEvents.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public enum SKTouchAction
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Cancelled,
        Exited,
        WheelChanged
    }

    public enum SKMouseButton
    {
        Unknown,
        Left,
        Middle,
        Right
    }

    public enum SKTouchDeviceType
    {
        Touch,
        Mouse,
        Pen
    }

    public class SKTouchEventArgs : EventArgs
    {
        /// <summary>
        /// This stub drops the id and device type, while SkiaSharp keeps them in the args as Id and
        /// DeviceType.
        /// </summary>
        public SKTouchEventArgs(long id, SKTouchAction type, SKMouseButton mouseButton, SKTouchDeviceType deviceType, SKPoint location, bool inContact)
        {
            ActionType = type;
            MouseButton = mouseButton;
            Location = location;
            InContact = inContact;
        }

        public SKTouchAction ActionType { get; private set; }
        public SKMouseButton MouseButton { get; private set; }
        public SKPoint Location { get; private set; }
        public bool InContact { get; private set; }
        public bool Handled { get; set; }
    }

    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; private set; }
        public SKImageInfo Info { get; private set; }
    }

    public interface ISKCanvasViewController
    {
        void OnTouch(SKTouchEventArgs e);
    }

    public class SKCanvasView : View, ISKCanvasViewController
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;
        public event EventHandler<SKTouchEventArgs> Touch;

        public bool EnableTouchEvents { get; set; }

        /// <summary>
        /// This stub paints at once, on a new surface that is disposed when the handlers return, so
        /// a handler must not keep it. In SkiaSharp this call only asks the platform view to redraw
        /// later.
        /// </summary>
        public void InvalidateSurface()
        {
            if (Width <= 0 || Height <= 0)
                return;
            var info = new SKImageInfo((int)Width, (int)Height);
            using (var surface = SKSurface.Create(info))
            {
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }

        protected virtual void OnTouch(SKTouchEventArgs e)
        {
            Touch?.Invoke(this, e);
        }

        void ISKCanvasViewController.OnTouch(SKTouchEventArgs e)
        {
            if (EnableTouchEvents)
                OnTouch(e);
        }
    }
}
