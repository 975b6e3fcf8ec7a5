using UIC.AppWindows;

namespace UIC.Teletext
{
    // The teletext panel of the video area: the engine's teletext (_API), the page shown (100 at the start),
    // a page chosen by touch. The platform's TeletextVideoPanelForms gives the render view.
    public abstract class TeletextVideoPanel : BaseVideoPanel
    {
        public delegate void OnTouchNumberHandler(int number);

        protected BaseEngine.TeletextApi _API = new BaseEngine.TeletextApi();

        public const int FirstPage = 100;

        protected int _CurrentPage = FirstPage;
        protected int _CurrentSubPage = 0;

        protected TeletextVideoPanel(AppWindow wnd) : base(wnd)
        {
        }

        protected abstract ITeletextRenderView GetTeletextRenderView();

        // The view is shown: the current page in it.
        public override void AfterCreatePanel()
        {
            SelectPageByTouch(_CurrentPage);
        }

        // Page n, subpage 0: its text into the renderer, redrawn.
        public void SelectPageByTouch(int number)
        {
            _CurrentPage = number;
            _CurrentSubPage = 0;

            var view = GetTeletextRenderView();
            if (view == null)
                return;
            var render = view.ITeletextRenderView_GetRenderer();
            if (render != null)
            {
                render.SetPage(_CurrentPage, _CurrentSubPage);
            }
            view.ITeletextRenderView_Invalidate();
        }
    }
}
