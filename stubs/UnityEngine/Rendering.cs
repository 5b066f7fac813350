// Stand-in for Unity's renderers, sprites, materials, shaders and cameras: they hold what they are given; renderers entering or leaving a camera's view are told.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        static readonly HashSet<Renderer> visibleNow = new HashSet<Renderer>();
        Material shared;
        [NonSerialized] bool instanced;
        MaterialPropertyBlock block;
        public bool enabled = true;
        public int sortingOrder;
        public Renderer() { Engine.Track(this); }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        /// <summary>Whether there is anything to draw (a sprite renderer needs a sprite).</summary>
        internal virtual bool Draws => true;
        public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
        /// <summary>As in Unity: the first read makes this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!instanced) { shared = shared == null ? new Material((Shader)null) : new Material(shared); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
        public void SetPropertyBlock(MaterialPropertyBlock properties) => block = properties == null ? null : properties.Copy();

        /// <summary>Each frame after LateUpdate: renderers entering or leaving every camera's view get told.</summary>
        internal static void UpdateVisibility()
        {
            Camera[] cams = Camera.allCameras;
            var now = new HashSet<Renderer>();
            if (cams.Length > 0)
                foreach (Renderer r in Engine.Active<Renderer>())
                    if (r.enabled && r.Draws && cams.Any(c => c.Sees(r.bounds))) now.Add(r);
            foreach (Renderer r in visibleNow.Where(r => !now.Contains(r)).ToList())
            {
                visibleNow.Remove(r);
                if (!r.destroyed && r.gameObject.activeInHierarchy) Engine.SendMessage(r.gameObject, "OnBecameInvisible", null);
            }
            foreach (Renderer r in now.Where(r => !visibleNow.Contains(r)).ToList())
            {
                visibleNow.Add(r);
                Engine.SendMessage(r.gameObject, "OnBecameVisible", null);
            }
        }
        internal static void Reset() => visibleNow.Clear();

        /// <summary>A box in the object's own space placed through the transform (scale and position, no rotation).</summary>
        internal Bounds Place(Vector2 localCenter, Vector2 localSize)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.TransformPoint(localCenter);
            return new Bounds(c, new Vector3(Math.Abs(localSize.x * s.x), Math.Abs(localSize.y * s.y), 0f));
        }
    }

    public enum SpriteDrawMode { Simple = 0 }

    public class SpriteRenderer : Renderer
    {
        Sprite spriteRef;
        Vector2 sizeValue = Vector2.one;
        public Color color = Color.white;
        public bool flipX, flipY;
        public SpriteDrawMode drawMode;
        public Sprite sprite
        {
            get => spriteRef;
            set { spriteRef = value; if (value != null && drawMode == SpriteDrawMode.Simple) sizeValue = value.bounds.size; }
        }
        internal override bool Draws => spriteRef != null;
        public override Bounds bounds
        {
            get
            {
                if (drawMode != SpriteDrawMode.Simple) return Place(Vector2.zero, sizeValue);
                if (spriteRef == null) return new Bounds(transform.position, Vector3.zero);
                Bounds b = spriteRef.bounds;
                return Place(new Vector2(flipX ? -b.center.x : b.center.x, flipY ? -b.center.y : b.center.y), b.size);
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor = Color.white, endColor = Color.white;
        /// <summary>
        /// Nothing in this stub ever adds positions, so positionCount stays 0 until something else
        /// changes it; in Unity it grows as the trail's object moves.
        /// </summary>
        public int positionCount { get; private set; }
        public void Clear() => positionCount = 0;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public Texture2D(int width, int height)
        {
            this.width = width; this.height = height;
            pixels = Enumerable.Repeat(Color.white, Math.Max(0, width * height)).ToArray();
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>The pivot in pixels from the rect's bottom-left corner, as Unity gives it.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds => new Bounds((rect.size / 2f - pivot) / pixelsPerUnit, rect.size / pixelsPerUnit);

        /// <summary>Makes a sprite from part of a texture; pivot is normalized (0..1) as in Unity. The host
        /// makes blank placeholder sprites with <c>Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f))</c>.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            lock (ids) { if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1; return id; }
        }
        /// <summary>
        /// Any name gives a new shader here, and its name is set to the one asked for, unlike
        /// Unity, where Shader.Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Named shader properties (floats, colors, vectors, textures); a Material keeps its own in one.</summary>
    public sealed class MaterialPropertyBlock
    {
        internal Dictionary<int, object> values = new Dictionary<int, object>();
        internal MaterialPropertyBlock Copy() { var m = new MaterialPropertyBlock(); m.CopyFrom(this); return m; }
        internal void CopyFrom(MaterialPropertyBlock other) { foreach (var p in other.values) values[p.Key] = p.Value; }
        public void SetFloat(string name, float value) => values[Shader.PropertyToID(name)] = value;
        public void SetColor(string name, Color value) => values[Shader.PropertyToID(name)] = value;
        public void SetVector(string name, Vector4 value) => values[Shader.PropertyToID(name)] = value;
    }

    public class Material : Object
    {
        readonly MaterialPropertyBlock props = new MaterialPropertyBlock();
        readonly HashSet<string> keywords = new HashSet<string>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? "Material"; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            props.CopyFrom(source.props);
            keywords = new HashSet<string>(source.keywords);
        }
        public void SetFloat(string name, float value) => props.SetFloat(name, value);
        public float GetFloat(string name) => props.values.TryGetValue(Shader.PropertyToID(name), out object v) ? (float)v : 0f;
        public void SetVector(string name, Vector4 value) => props.SetVector(name, value);
    }

    public class Camera : Behaviour
    {
        float? aspectOverride;
        public bool orthographic = true;
        public float orthographicSize = 5f;
        /// <summary>The normalized viewport rect on the screen.</summary>
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public Camera() { Engine.Track(this); }

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
        public static Camera[] allCameras => Engine.Active<Camera>().Where(c => c.enabled).ToArray();

        public int pixelWidth => Math.Max(1, (int)(rect.width * Screen.width));
        public int pixelHeight => Math.Max(1, (int)(rect.height * Screen.height));
        public float aspect { get => aspectOverride ?? (float)pixelWidth / pixelHeight; set => aspectOverride = value; }

        Vector2 HalfView => new Vector2(orthographicSize * aspect, orthographicSize);
        /// <summary>
        /// Every camera is tested as an orthographic box around its position, sized by
        /// orthographicSize and aspect, whatever its orthographic field says and however it is
        /// rotated. Unity tests renderers against the camera's real view volume instead, so
        /// visibility messages from this stub can differ from Unity's for perspective or rotated
        /// cameras.
        /// </summary>
        internal bool Sees(Bounds b)
        {
            Vector2 c = transform.position, h = HalfView;
            return b.max.x >= c.x - h.x && b.min.x <= c.x + h.x && b.max.y >= c.y - h.y && b.min.y <= c.y + h.y;
        }
    }

    /// <summary>A GPU data buffer: only named by a script's <c>using static</c>.</summary>
    public sealed class GraphicsBuffer { }
}
