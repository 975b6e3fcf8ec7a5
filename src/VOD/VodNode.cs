namespace VOD
{
    // A film (or folder) of a VOD list: its caption, logo and where it plays from.
    public class VodNode
    {
        public string Caption;
        public string LogoUrl;
        public string Url;

        public VodNode(string caption, string logoUrl, string url)
        {
            Caption = caption;
            LogoUrl = logoUrl;
            Url = url;
        }
    }
}
