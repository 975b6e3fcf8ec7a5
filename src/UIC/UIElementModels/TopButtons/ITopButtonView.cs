/*
 * Lets TopButtonBase drive a platform button without knowing its type: image, visibility, focus
 * and size.
 */
namespace UIC.UIElementModels.TopButtons
{
    // The platform's view of a top button (PriroRel.UIElements.TopPanel.TopButtonView).
    public interface ITopButtonView
    {
        void ITopButtonView_UpdateImage(bool needAnimation);
        void ITopButtonView_SetVisible(bool v);
        void ITopButtonView_SetFocusable(bool v);
        void ITopButtonView_RequestFocus();
        void ITopButtonView_SetSizeAndMargin();
        /// <summary>
        /// Subtracted from the toolbar's remaining width when buttons are fitted.
        /// </summary>
        double ITopButtonView_GetWidth();
    }
}
