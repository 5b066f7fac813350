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
        public int sortingLayerID;
        public string sortingLayerName = "Default";
        public int rendererPriority;
        public Renderer() { Engine.Track(this); }

        public bool isVisible => visibleNow.Contains(this);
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
        public Material[] sharedMaterials { get => shared == null ? new Material[0] : new[] { shared }; set => sharedMaterial = value.FirstOrDefault(); }
        public Material[] materials { get => new[] { material }; set => material = value.FirstOrDefault(); }
        public void SetPropertyBlock(MaterialPropertyBlock properties) => block = properties == null ? null : properties.Copy();
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.Clear(); if (block != null) dest.CopyFrom(block); }
        public bool HasPropertyBlock() => block != null && !block.isEmpty;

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

    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }

    public class SpriteRenderer : Renderer
    {
        Sprite spriteRef;
        Vector2 sizeValue = Vector2.one;
        public Color color = Color.white;
        public bool flipX, flipY;
        public SpriteDrawMode drawMode;
        public SpriteMaskInteraction maskInteraction;
        public Sprite sprite
        {
            get => spriteRef;
            set { spriteRef = value; if (value != null && drawMode == SpriteDrawMode.Simple) sizeValue = value.bounds.size; }
        }
        public Vector2 size { get => sizeValue; set => sizeValue = value; }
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
        public float time = 5f;
        public float minVertexDistance = 0.1f;
        public float widthMultiplier = 1f, startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public bool emitting = true;
        public bool autodestruct;
        public int positionCount { get; private set; }
        public void Clear() => positionCount = 0;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
    }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public Texture2D(int width, int height)
        {
            this.width = width; this.height = height;
            pixels = Enumerable.Repeat(Color.white, Math.Max(0, width * height)).ToArray();
        }
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public void Apply() { }
        public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "white" };
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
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
        static readonly Dictionary<int, float> globalFloats = new Dictionary<int, float>();
        public static int PropertyToID(string name)
        {
            lock (ids) { if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1; return id; }
        }
        public static Shader Find(string name) => new Shader { name = name };
        public static void SetGlobalFloat(string name, float value) => globalFloats[PropertyToID(name)] = value;
        public static void SetGlobalFloat(int nameID, float value) => globalFloats[nameID] = value;
        public static float GetGlobalFloat(string name) => globalFloats.TryGetValue(PropertyToID(name), out float v) ? v : 0f;
    }

    /// <summary>Named shader properties (floats, colors, vectors, textures); a Material keeps its own in one.</summary>
    public sealed class MaterialPropertyBlock
    {
        internal Dictionary<int, object> values = new Dictionary<int, object>();
        public bool isEmpty => values.Count == 0;
        public void Clear() => values.Clear();
        internal MaterialPropertyBlock Copy() { var m = new MaterialPropertyBlock(); m.CopyFrom(this); return m; }
        internal void CopyFrom(MaterialPropertyBlock other) { foreach (var p in other.values) values[p.Key] = p.Value; }
        T Get<T>(int id, T fallback) => values.TryGetValue(id, out object v) && v is T t ? t : fallback;
        public void SetFloat(string name, float value) => values[Shader.PropertyToID(name)] = value;
        public void SetFloat(int nameID, float value) => values[nameID] = value;
        public float GetFloat(string name) => Get(Shader.PropertyToID(name), 0f);
        public float GetFloat(int nameID) => Get(nameID, 0f);
        public void SetInt(string name, int value) => SetFloat(name, value);
        public void SetInt(int nameID, int value) => SetFloat(nameID, value);
        public int GetInt(string name) => (int)GetFloat(name);
        public int GetInt(int nameID) => (int)GetFloat(nameID);
        public void SetColor(string name, Color value) => values[Shader.PropertyToID(name)] = value;
        public void SetColor(int nameID, Color value) => values[nameID] = value;
        public Color GetColor(string name) => Get(Shader.PropertyToID(name), Color.clear);
        public Color GetColor(int nameID) => Get(nameID, Color.clear);
        public void SetVector(string name, Vector4 value) => values[Shader.PropertyToID(name)] = value;
        public void SetVector(int nameID, Vector4 value) => values[nameID] = value;
        public Vector4 GetVector(string name) => Get(Shader.PropertyToID(name), Vector4.zero);
        public Vector4 GetVector(int nameID) => Get(nameID, Vector4.zero);
        public void SetTexture(string name, Texture value) => values[Shader.PropertyToID(name)] = value;
        public void SetTexture(int nameID, Texture value) => values[nameID] = value;
        public Texture GetTexture(string name) => Get<Texture>(Shader.PropertyToID(name), null);
        public Texture GetTexture(int nameID) => Get<Texture>(nameID, null);
        public bool HasProperty(string name) => values.ContainsKey(Shader.PropertyToID(name));
        public bool HasProperty(int nameID) => values.ContainsKey(nameID);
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
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetFloat(string name, float value) => props.SetFloat(name, value);
        public void SetFloat(int nameID, float value) => props.SetFloat(nameID, value);
        public float GetFloat(string name) => props.GetFloat(name);
        public float GetFloat(int nameID) => props.GetFloat(nameID);
        public void SetInt(string name, int value) => props.SetInt(name, value);
        public int GetInt(string name) => props.GetInt(name);
        public void SetColor(string name, Color value) => props.SetColor(name, value);
        public void SetColor(int nameID, Color value) => props.SetColor(nameID, value);
        public Color GetColor(string name) => props.GetColor(name);
        public Color GetColor(int nameID) => props.GetColor(nameID);
        public void SetVector(string name, Vector4 value) => props.SetVector(name, value);
        public void SetVector(int nameID, Vector4 value) => props.SetVector(nameID, value);
        public Vector4 GetVector(string name) => props.GetVector(name);
        public Vector4 GetVector(int nameID) => props.GetVector(nameID);
        public void SetTexture(string name, Texture value) => props.SetTexture(name, value);
        public Texture GetTexture(string name) => props.GetTexture(name);
        public bool HasProperty(string name) => props.HasProperty(name);
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        float? aspectOverride;
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        /// <summary>The normalized viewport rect on the screen.</summary>
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public Camera() { Engine.Track(this); }

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
        public static Camera[] allCameras => Engine.Active<Camera>().Where(c => c.enabled).ToArray();
        public static int allCamerasCount => allCameras.Length;

        public int pixelWidth => Math.Max(1, (int)(rect.width * Screen.width));
        public int pixelHeight => Math.Max(1, (int)(rect.height * Screen.height));
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight);
        public float aspect { get => aspectOverride ?? (float)pixelWidth / pixelHeight; set => aspectOverride = value; }
        public void ResetAspect() => aspectOverride = null;

        Vector2 HalfView => new Vector2(orthographicSize * aspect, orthographicSize);
        internal bool Sees(Bounds b)
        {
            Vector2 c = transform.position, h = HalfView;
            return b.max.x >= c.x - h.x && b.min.x <= c.x + h.x && b.max.y >= c.y - h.y && b.min.y <= c.y + h.y;
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector2 c = transform.position, h = HalfView;
            return new Vector3(c.x + (p.x * 2f - 1f) * h.x, c.y + (p.y * 2f - 1f) * h.y, transform.position.z + p.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector2 c = transform.position, h = HalfView;
            return new Vector3((p.x - c.x) / h.x / 2f + 0.5f, (p.y - c.y) / h.y / 2f + 0.5f, p.z - transform.position.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Rect px = pixelRect;
            return ViewportToWorldPoint(new Vector3((p.x - px.x) / px.width, (p.y - px.y) / px.height, p.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Rect px = pixelRect; Vector3 v = WorldToViewportPoint(p);
            return new Vector3(px.x + v.x * px.width, px.y + v.y * px.height, v.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) { Rect px = pixelRect; return new Vector3((p.x - px.x) / px.width, (p.y - px.y) / px.height, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { Rect px = pixelRect; return new Vector3(px.x + p.x * px.width, px.y + p.y * px.height, p.z); }
    }

    /// <summary>A GPU data buffer: it keeps the data set into it.</summary>
    public sealed class GraphicsBuffer : IDisposable
    {
        [Flags]
        public enum Target { Vertex = 1, Index = 2, CopySource = 4, CopyDestination = 8, Structured = 16, Raw = 32, Append = 64, Counter = 128, IndirectArguments = 256, Constant = 512 }
        Array data;
        public Target target { get; }
        public int count { get; }
        public int stride { get; }
        public GraphicsBuffer(Target target, int count, int stride) { this.target = target; this.count = count; this.stride = stride; }
        public void SetData(Array values) => data = (Array)values.Clone();
        public void GetData(Array values) { if (data != null) Array.Copy(data, values, Math.Min(data.Length, values.Length)); }
        public bool IsValid() => count > 0;
        public void Release() => data = null;
        public void Dispose() => Release();
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Groups a hierarchy's renderers under one sorting order.</summary>
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder;
        public int sortingLayerID;
        public string sortingLayerName = "Default";
    }
}
