namespace UIC.AppWindows
{
    // The UI's animations: a view (in a ViewContainer) slides or fades in or out. The platform's
    // AnimationManagerForms derives from it and runs them.
    public class AnimationManager
    {
        public enum EDirection
        {
            Left,
            Right,
            Top,
            Bottom,
            Alpha,
        }

        public enum EAction
        {
            open,
            close,
            In,
            Out,
        }

        public enum EEffect
        {
            none,
            fade,
            Cubic,
        }
    }

    // Holds the view an animation runs on until it is destroyed.
    public class ViewContainer
    {
        public Xamarin.Forms.View View { get; private set; }

        public ViewContainer(Xamarin.Forms.View view)
        {
            View = view;
        }

        public virtual void OnDestroy()
        {
            View = null;
        }
    }
}
