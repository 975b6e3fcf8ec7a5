/*
 * Turns pointer input near the menu's edge into a drag that resizes the menu. A press inside the
 * edge zone records the start point and the offset from the edge (Pushed). A move along the resize
 * axis beyond MinDelta switches to Moving, shows the resize cursor and begins the layout's resize.
 * Each further move converts the pointer position into a menu fraction stored with
 * DisplayState.SetMenuWidth. Release and exit return the state to None, and cancel does so only
 * when not moving; the layout's resize is ended only if a drag was in progress. The axis is
 * vertical in portrait and horizontal otherwise, and the side follows Options.RightMenuMode.
 */
using System;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using PriroRel.FtvAppWindows;
using Xamarin.Forms;

namespace PriroRel.MainForm
{
  class ResizeMenuPanel
  {
    enum EState
    {
      None,
      Pushed,
      Moving,
    }

    EState _State = EState.None;
    AppWindowForms OwnerAppWindow;
    double _FirstX;
    double _FirstY;
    double _DeltaSize;

    /// <summary>
    /// Minimum pointer travel, in dips, before a press becomes a drag.
    /// </summary>
    const int MinDelta = 1;

    /// <summary>
    /// The edge zone is 2% of the root size, and the menu fraction never goes below 10%.
    /// </summary>
    const float Zone = 0.02f;
    const float MIN = 0.1f; // 10%

    public ResizeMenuPanel(AppWindowForms wnd)
    {
      OwnerAppWindow = wnd;
    }

    void Finish()
    {
      if (_State == EState.Moving && OwnerAppWindow.FtvPanelsLayout != null)
      {
        OwnerAppWindow.FtvPanelsLayout.OnEndResize();
        OwnerAppWindow.FtvPanelsLayout.OwnerAppWindow.MouseManager.SetResizeCursor(false, OwnerAppWindow.DisplayState.IsPortrait);
      }
      _State = EState.None;
    }

    public bool IsMoving
    {
      get
      {
        return _State == EState.Moving;
      }
    }


    public bool OnTouchEventDipIfNeed(float x, float y, EMyTouchAction act, bool force)
    {

      if (OwnerAppWindow.VideoPanelManager == null)
      {
        return false;
      }
      var vm = OwnerAppWindow.VideoPanelManager.VideoPanelMode;

      // Resizing is handled only in the listed closed-video panel modes.
      if (vm != EVideoPanelMode.ClosedTvGuideInOsd && vm != EVideoPanelMode.ClosedRadio && vm != EVideoPanelMode.ClosedRadio_AimpTvGuideInOSD &&
        vm != EVideoPanelMode.ClosedVideo && vm != EVideoPanelMode.ClosedVideo_AimpEpgInOSD && vm != EVideoPanelMode.ClosedVideo_AimpEpgInOSD_NoBorders)
      {
        return false;
      }

      return OnTouchEventDip(x, y, act, force);
    }

    public bool OnTouchEventDip(float x, float y, EMyTouchAction act, bool force)
    {
      var pl = this.OwnerAppWindow.FtvPanelsLayout;
      if (pl == null)
      {
        return false;
      }


      // When the layout reports resizing as impossible, every action, release included, is ignored
      // and the state stays as it was.
      bool b = pl.IsResizePossible();
      if (!b)
        return false;

      switch (act)
      {
        case EMyTouchAction.Pushed:

          bool r = IsResizeZone(x, y, force);
          if (r)
          {
            _State = EState.Pushed;
            _FirstX = x;
            _FirstY = y;
            return true;
          }
          return false;


        case EMyTouchAction.Moved:

          if (_State == EState.Pushed)
          {
            bool f = false;

            var bPortrait = OwnerAppWindow.DisplayState.IsPortrait;
            if (bPortrait)
            {
              f = Math.Abs(_FirstY - y) > MinDelta;
            }
            else
            {
              f = Math.Abs(_FirstX - x) > MinDelta;
            }

            if (f)
            {
              _State = EState.Moving;
              OwnerAppWindow.MouseManager.SetResizeCursor(true , bPortrait );
              OwnerAppWindow.FtvPanelsLayout.OnBeginResize(true);
            }
          }
          if (_State == EState.Moving)
          {
            Resize(x, y);
          }
          // Every move is reported as handled, even when no press started in the zone.
          return true;

        case EMyTouchAction.Released:
          {
            Finish();
            return true;
          }

        // A cancel during a drag keeps the Moving state, so the drag goes on until release or
        // exit.
        case EMyTouchAction.Cancelled:
          if (_State == EState.Moving)
          {
            return true;
          }
          Finish();
          break;

        case EMyTouchAction.Exited:
          Finish();
          break;

      }
      return false;
    }

    void Resize(double x, double y)
    {
      if (OwnerAppWindow.FtvPanelsLayout == null)
      {
        return;
      }

      var main = OwnerAppWindow.FtvPanelsLayout.MainRootLayout;
      double f = 0;

      if (OwnerAppWindow.DisplayState.IsPortrait)
      {
        // In portrait the menu lies below, so its height runs from the pointer, corrected by the
        // press offset, to the bottom. Example: height 1000, menu top 600, press at 605 gives an
        // offset of -5; moving to 505 gives 1000 - 500 = 500, a fraction of 0.5.
        f = main.Height - (y + _DeltaSize);
        f = Math.Max(MIN, (f / (float)main.Height));
      }
      else
      {
        if (Options.RightMenuMode)
        {
          // A right-side menu's width runs from the corrected pointer to the right edge. A
          // left-side menu's width is the corrected pointer x.
          f = main.Width - (x - _DeltaSize);
        }
        else
        {
          f = x + _DeltaSize;
        }

        // Only the lower bound MIN is enforced. The fraction is not capped above.
        f = Math.Max(MIN, f / (float)main.Width);
      }

      DisplayState.SetMenuWidth(OwnerAppWindow, OwnerAppWindow.FtvPanelsLayout._MenuWithMode, (float)f);

      OwnerAppWindow.FtvPanelsLayout.PanelUserResizing();
    }

    bool IsResizeZone(double x, double y, bool force)
    {
      var pl = this.OwnerAppWindow.FtvPanelsLayout;
      if (pl == null)
      {
        return false;
      }
      // The zone is measured from the menu's near edge. In portrait the pointer must be just below
      // the menu's top. A right menu uses its X, and a left menu uses its Width as the edge's x.
      double rx = pl.MainRootLayout.Width;
      double ry = pl.MainRootLayout.Height;

      var menu = pl._LeftPanel.Root2;
      if (menu == null)
      {
        return false;
      }

      if (OwnerAppWindow.FtvPanelsLayout.OwnerAppWindow.DisplayState.IsPortrait)
      {
        if (force || (y > menu.Y && y - menu.Y < ry * Zone))
        {
          // The offset between the pointer and the edge is kept so the edge does not jump to the
          // pointer when the drag starts. With force set, the zone test is skipped but the offset
          // is still recorded.
          _DeltaSize = menu.Y - y;
          return true;
        }
      }
      else
      {
        if (Options.RightMenuMode)
        {
          if (force || Math.Abs(x - menu.X) < rx * Zone)
          {
            _DeltaSize = x - menu.X;
            return true;
          }
        }
        else
        {
          if (force || Math.Abs(x - menu.Width) < rx * Zone)
          {
            _DeltaSize = menu.Width - x;
            return true;
          }
        }
      }



      return false;

    }
  }
}
