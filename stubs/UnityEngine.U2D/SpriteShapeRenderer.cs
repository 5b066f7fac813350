// Stand-in for Unity's UnityEngine.U2D: the sprite-shape renderer, which holds its color like any renderer.
namespace UnityEngine.U2D
{
    public class SpriteShapeRenderer : Renderer
    {
        public Color color = Color.white;
    }
}
