using EPG;
using EPG.Data;

namespace UIC.DataSourcesHelpers
{
    // Texts of channels and events as the lists and the OSD show them.
    public static class TvChannelsDS
    {
        // The caption of an event in a list: its name in the chosen language (the day's header for a header row).
        public static string GetEventCaptionForList(EpgEvent ev, EpgEventText text)
        {
            return text == null ? "" : text.Name;
        }
    }
}
