using BaseEngine;
using BaseTypes;
using CPC.Engines;

namespace UIC.Helpers
{
    // Small actions and computations shared by views.
    public static class ShortFunctions
    {
        // Sets the current channel again (the channel info's "Try again").
        public static void DoTryChannelAgain()
        {
            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel(GraphID.Current());
            if (ch != null)
                Main.SetChannel(ch, GraphID.Current());
        }

        // New spectrum values (0..height each): kept in last, and as bar heights in lastScaled.
        // True when any value changed.
        public static bool UpdateSpectrumValues(int[] last, double[] lastScaled, int[] values, int height)
        {
            bool changed = false;
            for (int i = 0; i < last.Length && i < values.Length; i++)
            {
                if (last[i] != values[i])
                {
                    last[i] = values[i];
                    changed = true;
                }
                lastScaled[i] = System.Math.Max(0, System.Math.Min(height, values[i]));
            }
            return changed;
        }
    }
}
