using System;

namespace UIC
{
    // The UI's localization: Loc.g is CPC.Loc.g under the UI's name; OnLocalizationChanged tells the views to take the texts again.
    public static class Loc
    {
        public class g : CPC.Loc.g
        {
            private g()
            {
            }
        }

        public static event Action OnLocalizationChanged;
    }
}
