/*
 * Forwards a pointer drag that starts on a NativeGrid to the main window's menu-resizing manager
 * as touch DOWN, MOVE and UP events. The constructor captures the pointer and sends DOWN, and each
 * OnMove sends MOVE. OnFinish releases the capture and sends UP, and OnCancel ends the drag the
 * same way.
 */
namespace PriroRel.VideoPanels.SwipeActions
{
    using UIC;
    using UIC.Actions;
    using UIC.AppWindows;
    using Xamarin.Forms;
    using PriroRel.FtvAppWindows;
    using PriroRel.MainForm;

    class HorizontalMenuResizeSwipe : SwipeProcess
    {
        PriroRel.MyViews.NativeGrid _Owner;

        public HorizontalMenuResizeSwipe(float x, float y, PriroRel.MyViews.NativeGrid own)
        {
            _Owner = own;
            _Owner.Renderer.CapturePointer(true);
            DoResizeOnTouch(x, y, EMyTouchAction.DOWN);

        }

        /// <summary>
        /// Converts x toward the root layout's space by adding the X offset of the owner's parent
        /// and of each ancestor below the root. Example: parents at X 100 and 50 turn x 10 into
        /// 160. The y value is passed on unchanged.
        /// </summary>
        private void DoResizeOnTouch(float x, float y, EMyTouchAction ev)
        {
            var SrcGrid = (View)_Owner.Parent; ;
            var PanelLayout = AppWindowsManager.CurrentWindow.PanelsLayout as PanelsLayoutManagerForms;
            var RootLayout = PanelLayout.MainRootLayout;
            while (SrcGrid != RootLayout)
            {
                x += (float)SrcGrid.X;
                SrcGrid = SrcGrid.Parent as View;
            }

            var WND = AppWindowsManager.MainWindow as AppWindowForms;

            WND.ResizingMenuManager.OnTouchEventDip(x, y, ev, true);
        }


        public override void OnMove(float x, float y)
        {
            DoResizeOnTouch(x, y, EMyTouchAction.MOVE);
        }

        public override void OnFinish()
        {
            _Owner.Renderer.CapturePointer(false);

            var WND = AppWindowsManager.MainWindow as AppWindowForms;
            // The position is not used for the release, so UP is sent at 0, 0.
            WND.ResizingMenuManager.OnTouchEventDip(0f, 0f, EMyTouchAction.UP, true);
        }

        public override void OnCancel()
        {
            this.OnFinish();
        }
    }
}
