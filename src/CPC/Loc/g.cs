using System.Collections.Generic;

namespace CPC.Loc
{
    // The program's texts by id: the translation of the current language, else the id itself (most ids are the English texts).
    // One thing with UIC.Loc.g (its derived name) and g (with using CPC.Loc).
    public class g
    {
        protected g()
        {
        }

        // The current language's texts: id -> text; English for the ids that are not English texts themselves.
        public static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "Button_OK", "OK" },
            { "Button_Back", "Back" },
            { "Button_Cancel", "Cancel" },
            { "Button_Select", "Select" },
            { "Button_Try again", "Try again" },
            { "Eq_Presets", "Presets" },
            { "Eq_UserPreset", "User preset" },
            { "equalizer_off", "Off" },
            { "VOD_Empty", "No videos" },
        };

        public static string GetString(string id)
        {
            string text;
            if (id != null && Texts.TryGetValue(id, out text))
                return text;
            return id;
        }
    }
}
