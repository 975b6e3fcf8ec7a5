namespace UIC.AppWindows
{
    // The program's windows, by id: the main window (ID_MAIN) and a second one.
    public abstract class MultiAppWindow
    {
        public enum EID
        {
            ID_MAIN,
            Second_AppWindow,
        }

        public EID ID { get; private set; }

        protected MultiAppWindow(EID id)
        {
            ID = id;
        }
    }
}
