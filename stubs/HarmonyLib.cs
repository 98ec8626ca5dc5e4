// Stand-in for the one member of the loader's Harmony build that Lib.Harmony lacks:
// Harmony.CreateAndPatchAll. Lib.Harmony does the patching.
using System;

namespace HarmonyLib
{
    public static class HarmonyCreateAndPatchAll
    {
        extension(Harmony)
        {
            public static Harmony CreateAndPatchAll(Type type, string harmonyInstanceId)
            {
                Harmony harmony = new Harmony(harmonyInstanceId);
                harmony.CreateClassProcessor(type).Patch();
                return harmony;
            }
        }
    }
}
