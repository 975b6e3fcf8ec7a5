using System.Collections.Generic;

namespace BaseEngine
{
    // An equalizer preset: its id and the name shown.
    public class CommonEqPreset
    {
        public short ID;
        public string Name;

        public CommonEqPreset(short id, string name)
        {
            ID = id;
            Name = name;
        }
    }

    // An engine's equalizer: its bands (frequencies in Hz) and their values in [min, max], its presets.
    public interface IEqualizerImplementation
    {
        List<int> GetBandsFreq();
        List<short> GetBandsValues(out short min, out short max);
        void SetBand(short band, short value);
        List<CommonEqPreset> GetPressets(out short current);
        // The current preset's name (userPresetName for the user's own values) and its id.
        string GetCurrentPreset(out short id, string userPresetName);
        void SetPreset(short id);
        bool IsEqualizerNone();
    }
}
