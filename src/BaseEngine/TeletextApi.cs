using CPC.Engines.ProgEngine;

namespace BaseEngine
{
    // The DVB engine's teletext (EnAPI_Teletext_*): the page shown (from 100, subpage 0), a page's text, the pages there are.
    public class TeletextApi
    {
        public const int FirstPage = 100;

        public int Page = FirstPage;
        public int SubPage;

        private static IEnginePlatformApi Api { get { return IEnginePlatformApi.g_EnginePlatformApi; } }

        // Shows a page: its text, or null when the engine has none.
        public string SelectPage(int page, int subPage)
        {
            Page = page;
            SubPage = subPage;
            return GetPage(page, subPage);
        }

        public string GetPage(int page, int subPage)
        {
            return Api?.EnAPI_Teletext_GetPage(page, subPage);
        }
    }
}
