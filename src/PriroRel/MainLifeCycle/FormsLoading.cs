namespace PriroRel.MainLifeCycle
{
    // The loading of the Forms app before its window: the platform's loading (WPFLoading) sets the
    // globals in its constructor and plugs its services in through the three steps Load runs in order.
    abstract class FormsLoading
    {
        public void Load()
        {
            PrePrePreInit_InitFileSystem();
            OSDependedFirstPreinit();
            OSDependedInitEngineAPI();
        }

        // The platform's file system (folders) first: everything after reads and writes through it.
        public virtual void PrePrePreInit_InitFileSystem()
        {
        }

        // The platform's services.
        protected virtual void OSDependedFirstPreinit()
        {
        }

        // The engine's API over the platform.
        protected virtual void OSDependedInitEngineAPI()
        {
        }

        // Where the pro version is offered (none unless the platform has a page).
        public virtual string GetProVersionUrl()
        {
            return null;
        }
    }
}
