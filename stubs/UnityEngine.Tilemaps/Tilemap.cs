// Stand-in for Unity's UnityEngine.Tilemaps (Tilemap, TilemapRenderer, TilemapCollider2D): the tiles are one box, which the renderer and collider use.
namespace UnityEngine.Tilemaps
{
    public class Tilemap : Behaviour
    {
        public Color color = Color.white;
        /// <summary>The box the tiles cover, in the tilemap's own space (host side sets it when building a level).</summary>
        public Bounds localBounds { get; set; }
    }

    public class TilemapRenderer : Renderer
    {
        public override Bounds bounds
        {
            get { Bounds b = GetComponent<Tilemap>()?.localBounds ?? default; return Place(b.center, b.size); }
        }
        internal override bool Draws => (GetComponent<Tilemap>()?.localBounds.size ?? Vector3.zero) != Vector3.zero;
    }

    /// <summary>The tilemap's covered box as one solid (or trigger) box.</summary>
    public class TilemapCollider2D : Collider2D
    {
        Bounds Local => GetComponent<Tilemap>()?.localBounds ?? default;
        internal override Vector2 LocalSize => Local.size;
        internal override Vector2 LocalCenter => (Vector2)Local.center + offset;
    }
}
