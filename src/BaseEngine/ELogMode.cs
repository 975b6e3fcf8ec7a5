namespace BaseEngine
{
    // The engine's log level: made from the int of CpcEnginesOptions.LogEnabled (one of ELogLevel), given back to the engine as an int.
    public struct ELogMode
    {
        private readonly int _Level;

        private ELogMode(int level)
        {
            _Level = level;
        }

        public static implicit operator ELogMode(int level)
        {
            return new ELogMode(level);
        }

        public static explicit operator int(ELogMode mode)
        {
            return mode._Level;
        }
    }
}
