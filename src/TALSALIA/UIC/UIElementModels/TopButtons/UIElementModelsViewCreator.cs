using global::UIC.AppWindows;
using global::UIC.LeftMenuPages;
using global::UIC.UIElementModels;

namespace TALSALIA.UIC.UIElementModels.TopButtons
{
    // What a left page's model builds its views with: the group its views go in, the page's buttons, and the page that hosts it.
    public class UIElementModelsViewCreator
    {
        // The page's dialog buttons (OK, Back, custom ones).
        public interface IButtonsControl
        {
            bool OnDialogButton(EMenuPanelDialogButton btn, bool isHardwareKey);
            void SetButtonVisible(EMenuPanelDialogButton btn, bool visible);
            void SetButtonText(EMenuPanelDialogButton btn, string text);
        }

        // The page hosting the model's views.
        public interface ILeftMenuPageOwnerApi
        {
            void ILeftMenuPageOwnerApi_SetFocus(int index);
            void ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
            void ILeftMenuPageOwnerApi_AddButtonsTo(LeftMenuPageModelContext context, IGroup panel);
        }

        public readonly IGroup Parent;
        public readonly IButtonsControl ButtonsControl;
        public readonly ILeftMenuPageOwnerApi OwnerApi;

        public UIElementModelsViewCreator(IGroup parent, IButtonsControl buttonsControl, ILeftMenuPageOwnerApi ownerApi)
        {
            Parent = parent;
            ButtonsControl = buttonsControl;
            OwnerApi = ownerApi;
        }
    }
}
