namespace BaseTypes
{
    // A language, by its ISO 639 code; the default is the system's.
    public class LanguageID
    {
        public string Code;

        public LanguageID(string code)
        {
            Code = code;
        }

        public static LanguageID Default()
        {
            return new LanguageID(System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
        }
    }
}
