// Stand-in for Unity's UnityEngine.U2D: only scripts' bare `using` names it, so it holds the sprite-shape renderer's name alone.
namespace UnityEngine.U2D
{
    public class SpriteShapeRenderer : Renderer { }
}
