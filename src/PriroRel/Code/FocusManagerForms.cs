/*
 * Tracks which view of one AppWindowForms has the keyboard focus and routes keys to it.
 * DoRequestFocus swaps the focus, telling the old view it lost it and the new one that it gained
 * it, through IMyFocusable or the view's _FormsMyControlHelper field, and also telling a native
 * list's renderer. MyKeyProcessor passes a key on only while the focused view is still focusable
 * and inside the window's MainRootLayout. DoFind searches that layout tree for focusable views and
 * moves the focus to the nearest one on the left or right.
 */
using System.Collections.Generic;
using PriroRel.FtvAppWindows;
using PriroRel.MyViews;
using PriroRel.MyViews.Helpers;
using UIC.AppWindows;
using UIC.Helpers;
using Xamarin.Forms;

namespace PriroRel.Code
{
    // The keyboard focus among a window's Forms views: the focused view gets the keys (through its
    // _FormsMyControlHelper, or as an IMyFocusable), a native list's renderer is told it gained or lost it, left/right move the focus to the nearest focusable view on that side
    // (positions in the window by AppWindowForms.GetWindowPositionOrView).
    class FocusManagerForms
    {
        readonly AppWindowForms _Owner;
        /// <summary>
        /// This can go stale: a view stays here after it is hidden, disabled or detached, so
        /// callers check IsReallyFocused.
        /// </summary>
        View _Focused;
        // Held by the platform while it checks the focus.
        public readonly object csCurrentFocus = new object();

        public FocusManagerForms(AppWindowForms owner)
        {
            _Owner = owner;
        }

        internal View CurrentFocusRO { get { return _Focused; } }

        // The focus in wnd goes to view (the window's own focus manager does it).
        public static void DoRequestFocus(AppWindow wnd, View view)
        {
            var f = wnd as AppWindowForms;
            if (f != null)
                f.FocusManager.DoRequestFocus(view);
        }

        public void DoRequestFocus(View view)
        {
            // The same view gets no repeat notifications. Otherwise the old view is told it lost
            // the focus before the new one gains it. A null on either side notifies nothing, since
            // every lookup in OnFocus yields null for it.
            if (_Focused == view)
                return;
            OnFocus(_Focused, false);
            _Focused = view;
            OnFocus(_Focused, true);
        }

        static void OnFocus(View view, bool hasFocus)
        {
            // An IMyFocusable handles its own focus, and its helper field, if any, is not told.
            // The native list renderer is told in both cases.
            if (view is IMyFocusable)
                ((IMyFocusable)view).IMyFocusable_OnFocus(hasFocus);
            else
                GetHelper(view)?.OnFocused3(hasFocus);
            ((view as NativeChannelListView)?.NavRenderer ?? (view as NativeEpgEventsListView)?.NavRenderer)?.INativeFocusAPI_OnFocusChanged(hasFocus);
        }

        public void DoAsyncRequestFocus(View view)
        {
            // This is posted to the main thread, so the focus changes only after the current work
            // there ends.
            Device.BeginInvokeOnMainThread(() => DoRequestFocus(view));
        }

        public bool IsPossibleFocusable(View view)
        {
            if (view == null || !view.IsVisible || !view.IsEnabled)
                return false;
            if (view is IMyFocusable)
                return ((IMyFocusable)view).IMyFocusable_IsFocusable();
            var h = GetHelper(view);
            return h != null && h.IsFocusable;
        }

        public bool IsReallyFocused()
        {
            return _Focused != null && IsPossibleFocusable(_Focused) && IsInWindow(_Focused);
        }

        public bool IsTextInFocus()
        {
            return _Focused is NativeEntry;
        }

        // The key to the focused view; false when there is none or it leaves the key.
        public bool MyKeyProcessor(UICKeyEventArgs args, out bool bNeedTextRedraw)
        {
            bNeedTextRedraw = false;
            if (!IsReallyFocused())
                return false;
            if (_Focused is IMyFocusable)
                return ((IMyFocusable)_Focused).IMyFocusable_OnMyKeyCode(args);
            var h = GetHelper(_Focused);
            return h != null && h.CallKeyPress(args);
        }

        public bool DoFindLeft(bool withSound)
        {
            return DoFind(false);
        }

        public bool DoFindRight(bool withSound)
        {
            return DoFind(true);
        }

        // The focused view (or one inside removed) leaves the window: nothing has the focus.
        public void OnRemovedFocusedView(View removed, bool withChildren = true)
        {
            // With withChildren the walk climbs from the focused view through its parents, so
            // removing any ancestor clears the focus. Without it, only the focused view itself is
            // compared.
            for (Element e = _Focused; e != null; e = withChildren ? e.Parent : null)
            {
                if (e == removed)
                {
                    OnFocus(_Focused, false);
                    _Focused = null;
                    return;
                }
            }
        }

        bool DoFind(bool toRight)
        {
            if (!IsReallyFocused())
                return false;
            Point cur = _Owner.GetWindowPositionOrView(_Focused);
            View best = null;
            double bestDx = 0, bestDy = 0;
            // The nearest view wins by horizontal distance, with vertical distance breaking ties;
            // views at the same X or on the other side are skipped. For example, moving right from
            // (100,50): A at (300,50) has dx 200 and B at (200,400) has dx 100, so B wins.
            foreach (var v in GetFocusableViews())
            {
                if (v == _Focused)
                    continue;
                Point p = _Owner.GetWindowPositionOrView(v);
                double dx = toRight ? p.X - cur.X : cur.X - p.X;
                if (dx <= 0)
                    continue;
                double dy = System.Math.Abs(p.Y - cur.Y);
                if (best == null || dx < bestDx || (dx == bestDx && dy < bestDy))
                {
                    best = v;
                    bestDx = dx;
                    bestDy = dy;
                }
            }
            if (best == null)
                return false;
            DoRequestFocus(best);
            return true;
        }

        List<View> GetFocusableViews()
        {
            var list = new List<View>();
            AddFocusable(_Owner.FtvPanelsLayout.MainRootLayout, list);
            return list;
        }

        void AddFocusable(View v, List<View> list)
        {
            // An invisible view hides its whole subtree. A focusable container is still searched,
            // and only Layout<View>, ContentView and ScrollView are descended into.
            if (v == null || !v.IsVisible)
                return;
            if (IsPossibleFocusable(v))
                list.Add(v);
            if (v is Layout<View> layout)
                foreach (var c in layout.Children)
                    AddFocusable(c, list);
            else if (v is ContentView cv)
                AddFocusable(cv.Content, list);
            else if (v is ScrollView sv)
                AddFocusable(sv.Content, list);
        }

        bool IsInWindow(View v)
        {
            var root = _Owner.FtvPanelsLayout.MainRootLayout;
            for (Element e = v; e != null; e = e.Parent)
                if (e == root)
                    return true;
            return false;
        }

        internal static FormsMyControlHelper GetHelper(View v)
        {
            if (v == null)
                return null;
            // Reflection looks for a public field of that name. A view without it, or whose value
            // is of another type, has no helper and counts as not focusable unless it is an
            // IMyFocusable.
            var f = v.GetType().GetField("_FormsMyControlHelper");
            return f == null ? null : f.GetValue(v) as FormsMyControlHelper;
        }
    }
}
