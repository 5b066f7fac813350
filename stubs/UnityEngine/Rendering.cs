// Stand-in for Unity's renderers (Renderer, SpriteRenderer, Camera, ...): they hold what they are given.
namespace UnityEngine
{
    public class Renderer : Component
    {
        internal static void UpdateVisibility() { }
    }
}
