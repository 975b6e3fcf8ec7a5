/*
 * Builds one band view per frequency reported by the main engine's equalizer, fills them with the
 * equalizer's current band values, and hands remote-control D-pad presses at either end of the row
 * back to the owner. Init creates the grid columns and views and then calls UpdateValues.
 * UpdateValues in turn calls Init while no bands have been built yet, so Show can be used before
 * any bands exist. Init stores the owner that the key handlers call, so it has to run before a
 * remote key reaches them. SaveUserValues copies the bands' current values into
 * Options.UserPresetValues.
 */
namespace PriroRel.VideoPanels.Equalizer
{
    using PriroRel.FtvAppWindows;
    using PriroRel.MyViews;
    using PriroRel.MyViews.Helpers;
    using System;
    using System.Collections.Generic;
    using UIC;
    using UIC.Actions;
    using UIC.AppWindows;
    using UIC.Helpers;
    using UIC.Managers;
    using static UIC.PlatformDepended.API;
    using Xamarin.Forms;

    class EqualizerBandsPanel : Grid
    {
        IEqualizerIternalApi _Owner;
        AppWindow OwnerAppWindow;

        List<EqBandView> _Bands = new List<EqBandView>();

        public EqualizerBandsPanel(AppWindow wnd)
        {
            this.OwnerAppWindow = wnd;

            this.SizeChanged += (sender, e) => { this.OnLayoutChange(); };
        }

        /// <summary>
        /// Sets column spacing from the width each band would get. With no bands or no measured
        /// width yet there is nothing to divide, so it returns early.
        /// </summary>
        void OnLayoutChange()
        {
            if (_Bands.Count == 0) return;
            if (this.Width <= 0) return;

            // Example: width 500, padding 10 on each side and 8 bands give 480 / 8 = 60, so the
            // spacing is 6. With 4 bands the share is 120, which is capped at 80, so the spacing
            // is 8.
            double Width = (this.Width - this.Padding.Left - this.Padding.Right) / _Bands.Count;

            Width = Math.Min(80.0, Width);

            this.ColumnSpacing = Width / 10.0;
        }

        public void FocusOnFirstBand()
        {
            if (_Bands.Count > 0)
            {
                var Wnd = OwnerAppWindow as AppWindowForms;
                Wnd.FocusManager.DoRequestFocus(_Bands[0]);
            }
        }

        public void Init(IEqualizerIternalApi own)
        {
            this._Owner = own;

            bool bIsOnlyAudio;
            var Eq = CPC.Engines.Main.GetEqualizer(false, out bIsOnlyAudio);
            this.ColumnDefinitions.Clear();

            if (Eq != null)
            {
                var Bands = Eq.GetBandsFreq();
                if (Bands != null)
                {
                    // The index is kept as a short because it is handed to each EqBandView as its
                    // band number.
                    short N = (short)Bands.Count;

                    for (short b = 0; b < N; b++)
                    {
                        this.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });


                        EqBandView T = new EqBandView(Bands[b], own, b,this.OwnerAppWindow);

                        T.VerticalOptions = LayoutOptions.FillAndExpand;
                        T.IsVisible = true;
                        T.Margin = new Thickness(0, UIC.Dimentions.VerticalGroupsDiv, 0, UIC.Dimentions.LeftRightBorder);

                        this.GridAdd(T, b);

                        _Bands.Add(T);
                    }

                    // Only the first and last bands get key handlers, because only they sit at an
                    // edge where D-pad focus leaves the band row.
                    if (InputTypeManager.bRcPressent && _Bands.Count > 0)
                    {
                        _Bands[0]._FormsMyControlHelper.MyKeyPress += FirstBandMyKeyPress;
                        _Bands[_Bands.Count - 1]._FormsMyControlHelper.MyKeyPress += LastBandMyKeyPress;
                    }

                    OnLayoutChange();
                    this.UpdateValues(own);
                }
            }
        }

        public void FirstBandMyKeyPress(object sender, UICKeyEventArgs args, ref bool handled)
        {
            if (args.Key == MyKeycode.DPAD_LEFT)
            {
                // Focus leaves only on the first key-down. Repeats and key-up are still marked
                // handled, so holding LEFT cannot move focus anywhere else.
                if (args.RepeatCount0ForFirst == 0 && args.bIsDown)
                {
                    UiSounds.PlayLeft();
                    this._Owner.IEqualizerIternalApi_FocusFromBands(false);
                }

                handled = true;
            }
        }

        public void LastBandMyKeyPress(object sender, UICKeyEventArgs args, ref bool handled)
        {
            if (args.Key == MyKeycode.DPAD_RIGHT)
            {
                // Unlike the first band, every key-down here moves focus out, auto-repeats
                // included.
                if (args.bIsDown)
                {
                    UiSounds.PlayLeft();
                    this._Owner.IEqualizerIternalApi_FocusFromBands(true);
                }
                handled = true;
            }
        }


        public void OnDestroy()
        {
        }

        public void UpdateValues(IEqualizerIternalApi own)
        {
            // The range stays 0..0 unless the equalizer supplies values.
            short PreampMin = 0, PreampMax = 0;
            List<short> bandsValue = null;
            bool bIsOnlyAudio;
            var pMainEqualizer = CPC.Engines.Main.GetEqualizer(false, out bIsOnlyAudio);
            if (pMainEqualizer != null)
            {
                bandsValue = pMainEqualizer.GetBandsValues(out PreampMin, out PreampMax);
            }

            if (bandsValue != null && this._Bands.Count == 0)
            {
                this.Init(own);
            }

            // With no values, or a count that does not match the built bands, every band is shown
            // at 0 on a -1..1 scale instead of reading values by mismatched index.
            if (bandsValue == null || bandsValue.Count != this._Bands.Count)
            {
                for (int b = 0; b < this._Bands.Count; b++)
                {
                    this._Bands[b].SetValue(0, -1f, 1f);
                }
            }
            else
            {
                // The band values are drawn against the range from GetBandsValues.
                float MinF = PreampMin, MaxF = PreampMax;
                for (int b = 0; b < this._Bands.Count; b++)
                {
                    this._Bands[b].SetValue(bandsValue[b], MinF, MaxF);
                }
            }
        }

        public void Show(IEqualizerIternalApi own, bool v)
        {
            this.IsVisible = v;

            if (v)
            {
                this.UpdateValues(own);
            }

            // Focus goes to the first band on every call when a remote is present, whether the
            // panel is being shown or hidden.
            if (InputTypeManager.bRcPressent && _Bands.Count > 0)
            {
                _Bands[0].Focus();
            }
        }

        /// <summary>
        /// Stores the values in band order, so index i of the saved list belongs to band i.
        /// </summary>
        public void SaveUserValues()
        {
            var arrBands = new List<short>();

            foreach (var B in _Bands)
            {
                arrBands.Add(B.GetValue());
            }

            Options.UserPresetValues = arrBands;
        }

        public void DoLeftKey()
        {
            if (_Bands.Count > 0) _Bands[0].Focus();
        }
        public void DoRightKey()
        {
            if (_Bands.Count > 0) _Bands[_Bands.Count - 1].Focus();
        }

    }
}
