namespace BaseTypes
{
    // A channel's id: the device (provider) it comes from and its number there; the default is empty.
    public struct ChannelID
    {
        public DeviceID m_DevID;
        public int m_Number;

        public ChannelID(DeviceID devID, int number)
        {
            m_DevID = devID;
            m_Number = number;
        }

        public bool IsEmpty()
        {
            return m_DevID.All == 0 && m_Number == 0;
        }

        // 0 when both name the same channel.
        public int CompareIDes(ChannelID other)
        {
            int r = m_DevID.All.CompareTo(other.m_DevID.All);
            return r != 0 ? r : m_Number.CompareTo(other.m_Number);
        }
    }
}
