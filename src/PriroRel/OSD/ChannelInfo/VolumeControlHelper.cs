/*
 * Puts a volume slider and a mute button side by side in a grid supplied by the caller and keeps
 * them in step with the audio engine. Slider moves set the engine volume, while volume-change
 * events from the engine refresh the slider and the mute image. OnDestroy detaches the event
 * handlers and clears the slider reference, which the other methods check before updating.
 */
using CPC.Customization;
using CPC.Engines;
using PriroRel.MyViews;
using JalneRia;
using System;
using System.Linq;
using UIC;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.OSD.ChannelInfo
{
    class VolumeControlHelper
    {
        VolumeView _VolumeView = new VolumeView();
        ImageButtonView _MuteButton = new ImageButtonView(false);
        AppWindow OwnerAppWindow;
        bool _lastMute;

        /// <summary>
        /// Adds a star column for the slider and an auto column for the mute button to mainLayout,
        /// so the caller's grid should not already use columns 0 and 1 for other content.
        /// </summary>
        public VolumeControlHelper(AppWindow w, Grid mainLayout)
        {
            OwnerAppWindow = w;
            _VolumeView.HorizontalOptions = LayoutOptions.FillAndExpand;
            _VolumeView.VerticalOptions = LayoutOptions.Center;
            _VolumeView.VolumeManualChanging += OnVolumeChanging;
            mainLayout.ColumnDefinitions.Add(new ColumnDefinition() {Width = GridLength.Star});  // Ddue runtime Add/Remove
            mainLayout.ColumnDefinitions.Add(new ColumnDefinition() {Width = GridLength.Auto});  // Ddue runtime Add/Remove
            mainLayout.GridAdd(_VolumeView, 0, 0);
            SetMuteImage(true);
            _MuteButton.VerticalOptions = LayoutOptions.Center;
            _MuteButton.Margin = new Thickness(0);
            _MuteButton._FormsMyControlHelper.Click += MuteClick;
            // Must run after the slider has been added to the grid, because OnUpdateFontSize sets
            // ColumnSpacing on the slider's parent grid.
            OnUpdateFontSize();
            _MuteButton._FormsMyControlHelper.IsFocusable = false;
            Audio._m.VolumeManualChanging += Audio_VolumeManualChanging;
            mainLayout.GridAdd(_MuteButton, 1, 0);
            UpdateCurrentVolume();
            Dimentions.OnUpdateFontSize += OnUpdateFontSize;
        }

        private void OnUpdateFontSize()
        {
            // The slider is never taller than a toolbar button; the smaller of the two sizes is
            // used.
            _VolumeView.HeightRequest = Math.Min(Dimentions.ToolBarVolumeHeight, Dimentions.ToolBarButtonSize);
            (_VolumeView.Parent as Grid).ColumnSpacing = Dimentions.ToolBarButtonDiv;
            _MuteButton.WidthRequest = Dimentions.ToolBarButtonSize;
            _MuteButton.HeightRequest = Dimentions.ToolBarButtonSize;
        }

        public void SetVisible(bool visible)
        {
            _VolumeView.IsVisible = visible;
            _MuteButton.IsVisible = visible;
        }

        public void AfterCreate()
        {
            if (_VolumeView != null)
                this.UpdateCurrentVolume();
        }

        public void OnDestroy()
        {
            // Shares the lock with SetMuteImage, so once _VolumeView is null the mute image is no
            // longer changed.
            lock (this)
            {
                if (_VolumeView != null)
                {
                    Dimentions.OnUpdateFontSize -= OnUpdateFontSize;
                    _VolumeView.VolumeManualChanging -= OnVolumeChanging;
                    _VolumeView = null; 
                    Audio._m.VolumeManualChanging -= Audio_VolumeManualChanging;
                }
            }
        }
        void OnVolumeChanging(double value, bool up)
        {
            // The clock view shows the percentage, e.g. 0.37 becomes 37, or gets -1 when up is
            // true.
            OwnerAppWindow.OSD.DoClockViewSetPercent(up ? -1 : (int)Math.Round(value * 100));
            // In SPDIF-over-PCM mode the percentage is shown but the engine volume is not changed.
            if (Audio._m.bSpdifOverPcmMode)
            {
                return;
            }
            Audio._m.SetFloat100Volume(value * 100);
        }

        private void Audio_VolumeManualChanging(Audio.EVolumeChangingSource vcs)
        {
            this.SetMuteImage(false);
            this.UpdateCurrentVolume();
        }

        void UpdateCurrentVolume()
        {
            try
            {
                if (_VolumeView != null)
                {
                    // Volume100 is scaled to 0-1, e.g. 55 gives 0.55; in SPDIF-over-PCM mode the
                    // slider shows 0. Exceptions here are ignored.
                    _VolumeView.SetValume(Audio._m.bSpdifOverPcmMode ? 0 : (float)Audio._m.Volume100 / 100);
                }
            }
            catch (Exception)
            {

            }
        }

        void SetMuteImage(bool force)
        {
            // Without force the image is reloaded only when the engine's mute state differs from
            // the last one applied.
            if (force == false && _lastMute == Audio._m.bMute)
                return;
            _lastMute = Audio._m.bMute;
            lock (this)
            {
                if (_VolumeView == null)
                    return;
                _MuteButton.Source = UIImagesManager.MyImageFromResource(_lastMute ? "toolbar_mute" : "toolbar_mute_off");
            }
        }

        void MuteClick()
        {
            UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.VolumeMute);
        }

    }
}
