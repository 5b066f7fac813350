// Stand-in for Unity's UnityEditor namespace: there is no editor here, so it is never playing in one.
namespace UnityEditor
{
    public static class EditorApplication
    {
        public static bool isPlaying => false;
        public static bool isPaused;
    }
}
