// Stand-in for Unity's UnityEngine.Diagnostics: ForceCrash ends the process at once, as a crash would.
using System;

namespace UnityEngine.Diagnostics
{
    public enum ForcedCrashCategory { AccessViolation = 0, FatalError = 1, Abort = 2, PureVirtualFunction = 3, MonoAbort = 4 }

    public static class Utils
    {
        public static void ForceCrash(ForcedCrashCategory crashCategory) =>
            Environment.FailFast("Forced crash: " + crashCategory);
    }
}
