using EPG;
using EPG.Data;

namespace UIC.DataSourcesHelpers
{
    // Texts of channels and events as the lists and the OSD show them.
    public class TvChannelsDS
    {
        // The caption of an event in a list: its name in the chosen language.
        public static string GetEventCaptionForList(EpgEvent ev, EpgEventText text)
        {
            return text == null ? "" : text.Name;
        }

        public static class EpgFunctions
        {
            // The description of an event in a list, or "".
            public static string GetEventDesriptionForList(EpgEvent ev, EpgEventText text)
            {
                return text == null ? "" : text.Description;
            }
        }
    }
}
