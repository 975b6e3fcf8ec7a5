using System.Globalization;

namespace UIC
{
    // The UI's localization: the user's region (two letters, lower case).
    public class UICLocalization
    {
        public virtual string GetLocalRegion()
        {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLowerInvariant();
        }
    }
}
