namespace BaseTypes
{
    // A transponder (or stream url) to scan for channels.
    public class TransponderInfo
    {
        // Parameters packed into the bits of one number, as the engine takes them.
        public struct Pack
        {
            public uint Value;
        }

        public string m_Url;
        public string m_ChName;
        public string m_GroupName;
        public int m_Frequency;
        public int m_SymbolRate;
        /// <summary>
        /// true is vertical polarization, false horizontal.
        /// </summary>
        public bool m_IsVertPol;
        /// <summary>
        /// Both packs are passed to the engine as their raw Value bits.
        /// </summary>
        public Pack m_DvbModulationPack;
        public Pack m_S2Ext;
    }
}
