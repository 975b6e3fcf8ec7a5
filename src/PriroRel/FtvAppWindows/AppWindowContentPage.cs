/*
 * Hosts an application window in a Xamarin.Forms page and turns the page's size allocations into
 * resize or rotation calls on that window. CreateAppWindow builds the window through the factory,
 * registers it as the main window for the main id and installs its content. FirstInit then applies
 * the topmost option. Each allocation, under a lock, compares the new size and orientation with
 * the remembered ones. A plain size change goes to the window's OnResize, and an orientation
 * change goes to OnOrientationChanged.
 */
using Xamarin.Forms;
using JalneRia;
using UIC.AppWindows;
using PriroRel.MainForm;
using PriroRel.PopupDialogs;
using Xamarin;
using PriroRel.Code;
using UIC.OptionsElements;
using CPC.Customization;
using TALSALIA.UIC.LifeCycle;
using UIC.LifeCycle;

namespace PriroRel.FtvAppWindows
{
    public class AppWindowContentPage : ContentPage
    {
        public AppWindowForms MyAppWindow;
        /// <summary>
        /// Last allocated size, -1 until the first allocation, so the first call counts as a size
        /// change.
        /// </summary>
        double _width = -1, _height = -1;

        // всегда сохранается _bIsPortretInLastTime определяющий ошиентацию
        int _bIsPortretInLastTime = -1; // -1 не определенное состояние ; чтобы при первом запуске не срабатывали Events главного окна, а только parent


        object sizeLock = 1;


        public AppWindowContentPage()
        {
            BackgroundColor = MyColors.AppBackgroundColor;
        }

        public virtual void FirstInit()
        {
            MyAppWindow.PlatformDependedWindowApi.IAppMainWindow_SetTopmost(TopMostOptions.bTopmost);
        }


        public void CreateAppWindow(MultiAppWindow.EID id)
        {
            MyAppWindow = AppWindowForms.AppWindowFormsFactory.CreateAppWindow(id, this);
            if (id == MultiAppWindow.EID.ID_MAIN)
            { AppWindowsManager.MainWindow = MyAppWindow; }
            this.Content = MyAppWindow.Content;
        }


        protected override void OnSizeAllocated(double width, double height)
        {
            lock (sizeLock)
            {
                bool bFirstTime = _width < 0 || _width == 0;

                bFirstTime = false;

                bool bSizeChange = !(_width == width && _height == height);
                // 0 means landscape and 1 means portrait. When orientation changes are impossible
                // the page is always treated as landscape. Example: 1080 wide by 1920 high gives
                // 1, and 1920 by 1080 gives 0.
                int bPortrerit = (GlobalUI.bImpossibleChangeOrientation || width >= height) ? 0 : 1;
                bool bIsPortretInLastTimeChanged = _bIsPortretInLastTime >= 0 && (_bIsPortretInLastTime != bPortrerit);

                _width = width;
                _height = height;

                _bIsPortretInLastTime = bPortrerit;

                // A rotation is not also reported as a resize. Going from 1920x1080 to 1080x1920
                // skips OnResize and calls OnOrientationChanged below.
                if (bSizeChange && !bFirstTime && !bIsPortretInLastTimeChanged)
                {
                    MyAppWindow.OnResize(width, height);
                }

                base.OnSizeAllocated(width, height);

                if (!bFirstTime && bIsPortretInLastTimeChanged && bSizeChange)
                {
                    OnOrientationChanged(width, height);
                }
                else
                {
                    if (MyAppWindow != null)
                    { MyAppWindow.DisplayState.UpdateScreenSize(); }
                }
            }
        }

        protected virtual void OnOrientationChanged(double width, double height)
        {
            MyAppWindow.AfterRotate(width, height);
        }
    }











    public class AppMainWindowContentPage : AppWindowContentPage
    {

        protected override void OnOrientationChanged(double width, double height)
        {
            // Display state is rebuilt before the window's AfterRotate runs. After that, the
            // multichannel and popup managers are told about the rotation.
            Code.FTVDisplayState.Init2();
            MyAppWindow.DisplayState.OnCreate();

            base.OnOrientationChanged(width, height);

            UIC.MultiChannel.ProgTVMultiChannelManager._m.OnRotate();
            PopupDialogsManager.OnRotate();
        }



        public override void FirstInit()
        {
            UIC.LifeCycle.MainLifeCycle._m.OnCreate( true);

            UIC.PlatformDepended.API.DisplayPlatformApi.SetupSafeAreaAndOtherOSParams();

            CreateAppWindow(MultiAppWindow.EID.ID_MAIN);
            // Must follow CreateAppWindow, because the base method reads MyAppWindow.
            base.FirstInit();

            ((TalsaliaMainLifeCycle)UIC.LifeCycle.MainLifeCycle._m).OnStart();
            ((TalsaliaMainLifeCycle)UIC.LifeCycle.MainLifeCycle._m).OnResume();

            UIC.PlatformDepended.API.Menus.OnMainFormInit();
        }
    }
}
