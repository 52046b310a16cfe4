/*
 * Logs one message when the game runs static constructors at startup.
 */
using Verse;

namespace AndroidExtraPad
{
    [StaticConstructorOnStartup]
    public static class Start
    {
        static Start()
        {
            Log.Message("Android Extra Pad mod loaded successfully!");
        }
    }
}
