namespace UIC.Teletext
{
    // The platform's teletext surface: its renderer base (the page's state and cells) and a redraw.
    public interface ITeletextRenderView
    {
        TeletextRenderBase ITeletextRenderView_GetRenderer();
        void ITeletextRenderView_Invalidate();
        bool IsFirstRendered();
    }
}
