/*
 * Keeps ten band values and a preset id locally and sends the whole set to the engine after every
 * change. The constructor restores the saved preset, and both SetPreset and SetBand end in
 * SendBands. The getters return copies, so a caller cannot change the bands without going through
 * those setters. With no engine present SendBands returns at once, but the values are still kept.
 */
using System.Collections.Generic;
using BaseEngine;

namespace CPC.Engines.ProgEngine
{
    // The DVB engine's equalizer (its audio processor): ten bands from 31 Hz to 16 kHz, sent together by EnAPI_AP_Equalizer_SetBands;
    // two presets, none (off: all bands 0) and the user's (UIC.Options.UserPresetValues, which a band's change sets).
    public class ProgDvbEqualizer : IEqualizerImplementation
    {
        public const short PresetNone = 0;
        public const short PresetUser = 1;
        public const short BandMin = -20;
        public const short BandMax = 20;

        private static readonly List<int> _BandsFreq = new List<int> { 31, 62, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 };

        /// <summary>
        /// new short[10] starts ten zero bands; the count must stay ten since SendBands reads
        /// indices 0 to 9.
        /// </summary>
        private readonly List<short> _Values = new List<short>(new short[10]);
        private short _Preset = PresetNone;

        public ProgDvbEqualizer()
        {
            SetPreset(UIC.Options.EqualizerPreset);
        }

        public List<int> GetBandsFreq()
        {
            return _BandsFreq;
        }

        public List<short> GetBandsValues(out short min, out short max)
        {
            min = BandMin;
            max = BandMax;
            // A copy, so a caller's edits do not change the bands behind SendBands.
            return new List<short>(_Values);
        }

        public void SetBand(short band, short value)
        {
            // A band outside 0 to 9 throws from the List indexer; the value is stored as given,
            // and BandMin and BandMax are only reported by GetBandsValues.
            _Values[band] = value;
            _Preset = PresetUser;
            // A copy is saved so later SetBand calls do not alter the stored list in place.
            UIC.Options.UserPresetValues = new List<short>(_Values);
            SendBands();
        }

        public List<CommonEqPreset> GetPressets(out short current)
        {
            current = _Preset;
            return new List<CommonEqPreset>
            {
                new CommonEqPreset(PresetNone, CPC.Loc.g.GetString("equalizer_off")),
                new CommonEqPreset(PresetUser, CPC.Loc.g.GetString("Eq_UserPreset")),
            };
        }

        public string GetCurrentPreset(out short id, string userPresetName)
        {
            id = _Preset;
            return _Preset == PresetUser ? userPresetName : CPC.Loc.g.GetString("equalizer_off");
        }

        public void SetPreset(short id)
        {
            // Any id other than PresetUser counts as none; for example 5 becomes PresetNone.
            _Preset = id == PresetUser ? PresetUser : PresetNone;
            List<short> user = UIC.Options.UserPresetValues;
            for (int i = 0; i < _Values.Count; i++)
                _Values[i] = _Preset == PresetUser && user != null && i < user.Count ? user[i] : (short)0;
            SendBands();
        }

        public bool IsEqualizerNone()
        {
            return _Preset == PresetNone;
        }

        private void SendBands()
        {
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            if (api == null)
                return;
            // The equalizer flag is false for the none preset, so the zeros sent then go with the
            // equalizer off.
            api.EnAPI_AP_SetSettings(true, _Preset != PresetNone, 0, false);
            api.EnAPI_AP_Equalizer_SetBands(0, _Values[0], _Values[1], _Values[2], _Values[3], _Values[4], _Values[5], _Values[6], _Values[7], _Values[8], _Values[9]);
        }
    }
}
