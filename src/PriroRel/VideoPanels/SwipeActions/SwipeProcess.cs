/*
 * Swipe gestures that change volume, zoom, brightness or the timeshift position while the pointer
 * moves. Each subclass captures one axis at construction (y when isVert, else x) and turns each
 * OnMove delta since the previous point into a new value, which it clamps and applies. OnFinish
 * hands control back to the OSD through AfterSwipe. OnCancel in the volume, zoom and brightness
 * swipes first restores the value read at construction. The expected order is the constructor, any
 * number of OnMove calls, then either OnFinish or OnCancel.
 */
using UIC.AppWindows;
using UIC.Actions;
using Items = UIC.Actions.Items;
using UIC.Helpers;

namespace PriroRel.VideoPanels.SwipeActions
{
    abstract class SwipeProcess
    {
        /// <summary>
        /// Picks the axis that OnMove reads; each subclass constructor sets it.
        /// </summary>
        protected bool _IsVert;
        public abstract void OnMove(float x, float y);
        public virtual void OnFinish()
        {
            AppWindowsManager.CurrentWindow.OSD?.AfterSwipe();
        }
        /// <summary>
        /// The base cancel does nothing; subclasses that change a value restore it and call
        /// AfterSwipe themselves.
        /// </summary>
        public virtual void OnCancel()
        {
        }
    }

    class VolumeSwipe:SwipeProcess
    {
        private float _PrevXY;
        private float _PrevValue;
        private float _StartValue;
        public VolumeSwipe(float x, float y,bool isVert)
        {
            _IsVert = isVert;
            // _PrevXY holds the last coordinate on the chosen axis, so each move applies only the
            // distance since the previous event.
            _PrevXY = isVert ? y : x;
            _StartValue =
            _PrevValue = Items.VolumeDown.GetVolume();
        }
        public override void OnMove(float x, float y)
        {
            float val = _IsVert ? y : x;

            // Moving one full screen height changes the volume by 200, so half a screen covers the
            // whole 0..100 range, and moving toward smaller coordinates raises it. Example: height
            // 800 dip, y goes from 400 to 300, so -100*200/800 = -25 and the volume rises by 25.
            var v = _PrevValue - (val -_PrevXY) *200f / (float)AppWindowsManager.CurrentWindow.DisplayState.ScreenHeightDip;
            if (v < 0)
                v = 0;
            if (v > 100)
                v = 100;
            Items.VolumeDown.SetVolume(v);
            // The clamped value becomes the base for the next move, so dragging past a limit does
            // not build up a hidden overshoot.
            _PrevValue = v;
            _PrevXY = val;
        }
        public override void OnCancel()
        {
            Items.VolumeDown.SetVolume(_StartValue);
            AppWindowsManager.CurrentWindow.OSD?.AfterSwipe();
        }
    }
    class ZoomSwipe : SwipeProcess
    {
        private float _PrevXY;
        private float _PrevValue;
        private float _StartValue;

        public ZoomSwipe(float x, float y, bool isVert)
        {
            _IsVert = isVert;
            _PrevXY = _IsVert ? y : x;
            _StartValue =
            _PrevValue = Items.ZoomIn.GetZoom();
        }
        public override void OnMove(float x, float y)
        {
            float val = _IsVert ? y : x;
            // This uses the same scale as volume, and the screen height is used even for
            // horizontal swipes; the result is held between ZoomMin and ZoomMax.
            var v = _PrevValue - (val - _PrevXY) * 200f / (float)AppWindowsManager.CurrentWindow.DisplayState.ScreenHeightDip;
            if (v < Items.ZoomIn.ZoomMin)
                v = Items.ZoomIn.ZoomMin;
            if (v > Items.ZoomIn.ZoomMax)
                v = Items.ZoomIn.ZoomMax;

            // SetZoom takes an int, but _PrevValue keeps the fraction, so small moves add up
            // instead of being truncated away on every event.
            Items.ZoomIn.SetZoom((int)v);
                _PrevValue = v;
            _PrevXY = val;
        }
        public override void OnCancel()
        {
            Items.ZoomIn.SetZoom((int)_StartValue);
            AppWindowsManager.CurrentWindow.OSD?.AfterSwipe();
        }
    }
    class BrightnessSwipe : SwipeProcess
    {
        private float _PrevXY;
        private double _StartValue;
        private double _PrevValue;
        private UIC.Managers.VideoColorsController.ColorParameter _ColorParameter;

        private AppWindow OwnerAppWindow => AppWindowsManager.CurrentWindow;

        public BrightnessSwipe(float x, float y, bool isVert)
        {
            _ColorParameter=UIC.Managers.VideoColorsController.GetBrightnessColorParameter();
            _IsVert = isVert;
            _PrevXY = isVert ? y : x;
            // The brightness is kept in the range that ToFloat returns and OnMove clamps to 0..1;
            // FromFloat converts it back when applying.
            _StartValue = _PrevValue = UIC.Managers.VideoColorsController.ToFloat(_ColorParameter.GetValue());
        }
        public override void OnMove(float x, float y)
        {
            float val = _IsVert?y:x;

            // A half screen height spans the full 0..1 range. Example: height 1000 dip and a move
            // of -250 raises the value by 0.5.
            var v= _PrevValue - (val-_PrevXY) * 2f / OwnerAppWindow.DisplayState.ScreenHeightDip;
            if (v < 0)
                v = 0;
            if (v > 1)
                v = 1;
            _ColorParameter?.SetValue(UIC.Managers.VideoColorsController.FromFloat((float)v));
            _PrevValue = v;
            _PrevXY = val;
        }
        public override void OnCancel()
        {
            _ColorParameter?.SetValue(UIC.Managers.VideoColorsController.FromFloat((float)_StartValue));
            OwnerAppWindow.OSD?.AfterSwipe();
        }
    }
    class TimeshiftSwipe:SwipeProcess
    {
        private float _PrevXY;
        private double _PrevValue;
        public TimeshiftSwipe(float x, float y, bool isVert)
        {
            _IsVert=isVert;
            _PrevXY = isVert ? y:x;
            // For timeshift, _PrevValue stores the previous coordinate, not a time.
            _PrevValue = _PrevXY;
        }
        public override void OnMove(float x, float y)
        {
            float val = _IsVert ? y : x;
            // The step is the fraction of screen width moved since the last event, even for
            // vertical swipes. Example: width 1000 dip and x from 300 to 350 gives 0.05.
            var v = (val  - _PrevValue)/ AppWindowsManager.CurrentWindow.DisplayState.ScreenWidthDip;
            AppWindowsManager.CurrentWindow.OSD?.TimeShiftTimeWindow.OnTimeshiftTouchPosition(false, v);
            _PrevValue = val;
        }
        public override void OnFinish()
        {
            // A call with true and -1 marks the end of the touch before the base AfterSwipe runs.
            AppWindowsManager.CurrentWindow.OSD?.TimeShiftTimeWindow.OnTimeshiftTouchPosition(true, -1);

            base.OnFinish();
        }
        /// <summary>
        /// Cancel skips the end-of-touch notification and only calls AfterSwipe.
        /// </summary>
        public override void OnCancel()
        {
            AppWindowsManager.CurrentWindow.OSD?.AfterSwipe();
        }
    }
}
