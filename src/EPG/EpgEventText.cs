namespace EPG
{
    // An EPG event's texts in one language: its name and description.
    public class EpgEventText
    {
        public string Name;
        public string Description;

        public EpgEventText(string name, string description)
        {
            Name = name;
            Description = description;
        }
    }

    // Texts of EPG events for lists.
    public static class EpgFunctions
    {
        public static string GetEventDesriptionForList(Data.EpgEvent ev, EpgEventText text)
        {
            return ev == null || ev.IsFakeEventForDayHeader || text == null ? "" : text.Description;
        }
    }
}
