using System.Collections.Generic;

namespace CPC.Loc
{
    // The program's texts by id: the translation of the current language, else the id itself (ids are the English texts).
    // One thing with UIC.Loc.g (its derived name) and g (with using CPC.Loc).
    public class g
    {
        protected g()
        {
        }

        // The current language's texts: id -> text.
        public static readonly Dictionary<string, string> Texts = new Dictionary<string, string>();

        public static string GetString(string id)
        {
            string text;
            if (id != null && Texts.TryGetValue(id, out text))
                return text;
            return id;
        }
    }
}
