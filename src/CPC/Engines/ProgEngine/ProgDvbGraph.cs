using BaseEngine;
using BaseTypes;

namespace CPC.Engines.ProgEngine
{
    // A graph of the DVB engine: the channel set on it and the platform's player of it.
    public class ProgDvbGraph : Graph
    {
        public Channel Channel;
        public IUIPlayerForProgEngineManager UIPlayer;

        public ProgDvbGraph(GraphID id) : base(id)
        {
            UIPlayer = CPC.PlatformDepended.EnginesCreator?.CreatePlayerForProgEngineManager(this, IEnginePlatformApi.g_EnginePlatformApi);
        }
    }
}
