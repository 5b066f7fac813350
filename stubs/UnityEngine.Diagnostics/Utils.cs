// Stand-in for Unity's UnityEngine.Diagnostics: ForceCrash ends the process at once, as a crash would.
using System;

namespace UnityEngine.Diagnostics
{
    public enum ForcedCrashCategory { FatalError = 1 }

    public static class Utils
    {
        public static void ForceCrash(ForcedCrashCategory crashCategory) =>
            Environment.FailFast("Forced crash: " + crashCategory);
    }
}
