using UIC.AppWindows;

namespace UIC.OSD.ChannelInfo.Indicators
{
    // A button or a divider in the row of indicators; resized when the small-button mode changes.
    public interface IBaseForButtonAndDiv
    {
        void OnResize(bool smallButtonMode, bool needDiv);
        double GetWidth();
    }

    // The platform's button of an indicator (PriroRel.OSD.ChannelInfo.IndicatorButton).
    public interface IIndicatorButton : IBaseForButtonAndDiv
    {
        void UpdateLogoImageAndVisible();
    }

    // A gap between groups of indicator buttons.
    public abstract class IButtonsDiv : IBaseForButtonAndDiv
    {
        public abstract void SetVisible(bool v);
        public abstract double GetWidth();
        public abstract void OnResize(bool smallButton, bool needDiv);
    }

    // Makes the platform's views of the indicators.
    public interface IIndicatorButtonFactory
    {
        IIndicatorButton CreateIndicatorButton(object parent, IndicatorBase ib);
        IButtonsDiv CreateButtonsDiv(object parent);
        AppWindow GetOwnerUicWindow();
    }
}
