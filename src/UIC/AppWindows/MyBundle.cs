namespace UIC.AppWindows
{
    // Saved state of a page or a panel (names to values), kept while it is re-created. The platform stores it.
    public abstract class MyBundle
    {
        public abstract void PutString(string name, string value);
        public abstract string GetString(string name, string defValue);
        public abstract void PutBoolean(string name, bool value);
        public abstract bool GetBoolean(string name, bool defValue);
        public abstract void PutInt(string name, int value);
        public abstract int GetInt(string name, int defValue);
    }
}
