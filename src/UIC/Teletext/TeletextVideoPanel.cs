using UIC.AppWindows;

namespace UIC.Teletext
{
    // The teletext panel of the video area: the engine's teletext (_API, which keeps the page shown: 100 at the
    // start), a page chosen by touch. The platform's TeletextVideoPanelForms gives the render view.
    public abstract class TeletextVideoPanel : BaseVideoPanel
    {
        public delegate void OnTouchNumberHandler(int number);

        protected BaseEngine.TeletextApi _API = new BaseEngine.TeletextApi();

        protected TeletextVideoPanel(AppWindow wnd) : base(wnd)
        {
        }

        protected abstract ITeletextRenderView GetTeletextRenderView();

        // The view is shown: the current page in it.
        public override void AfterCreatePanel()
        {
            SelectPageByTouch(_API.Page);
        }

        // Page n, subpage 0: its text into the renderer, redrawn.
        public void SelectPageByTouch(int number)
        {
            string text = _API.SelectPage(number, 0);

            var view = GetTeletextRenderView();
            if (view == null)
                return;
            var render = view.ITeletextRenderView_GetRenderer();
            if (render != null)
            {
                render.SetPage(_API.Page, _API.SubPage, text);
            }
            view.ITeletextRenderView_Invalidate();
        }
    }
}
