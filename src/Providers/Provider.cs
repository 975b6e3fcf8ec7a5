using BaseTypes;

namespace Providers
{
    // A content provider (an IPTV or online service): the device its channels come on, and its name as the lists show it.
    public class Provider
    {
        public DeviceID m_DevID;
        public string m_Caption;

        public Provider(DeviceID devID, string caption)
        {
            m_DevID = devID;
            m_Caption = caption;
        }

        public string GetCaption()
        {
            return m_Caption;
        }
    }
}
