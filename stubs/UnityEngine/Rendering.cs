// Stand-in for the Unity engine's rendering, with no pixels: a renderer is visible while enabled,
// active and its bounds overlap an enabled camera's view (OnBecameVisible / OnBecameInvisible);
// sprites, materials and textures are blank placeholders that carry their sizes.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private static readonly System.Collections.Generic.List<Renderer> All = new System.Collections.Generic.List<Renderer>();

        private bool _enabled = true;
        [NonSerialized] private bool _visible;

        /// <summary>
        /// Visibility is found when the frame renders, as the engine's cameras do.
        /// </summary>
        static Renderer()
        {
            PlayerLoop.Render += () =>
            {
                var views = FindObjectsOfType<Camera>().Where(camera => camera.isActiveAndEnabled).Select(camera => camera.ViewBounds).ToArray();
                foreach (var renderer in All.ToArray())
                    renderer.UpdateVisibility(views);
            };
            PlayerLoop.Reseted += All.Clear;
        }

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public bool isVisible { get { return _visible; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public Material material { get; set; } = new Material();
        /// <summary>
        /// Both properties are one shared object, unlike Unity, where reading material gives the
        /// renderer its own copy of the shared material.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }

        public virtual Bounds bounds
        {
            // The base renderer, and so MeshRenderer, reports a zero-size box at its position,
            // unlike Unity, which uses the mesh's bounds.
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal override void OnAttached() { All.Add(this); }

        /// <summary>
        /// Tells the object's scripts when the renderer comes into or goes out of view.
        /// </summary>
        internal void UpdateVisibility(Bounds[] views)
        {
            var visible = _enabled && !_destroyed && gameObject != null && gameObject.activeInHierarchy && views.Any(view => view.Intersects(bounds));
            if (visible == _visible)
                return;
            _visible = visible;
            foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
                if (behaviour.isActiveAndEnabled || !visible)
                    Messages.Send(behaviour, visible ? "OnBecameVisible" : "OnBecameInvisible");
        }

        internal override void OnDetached()
        {
            All.Remove(this);
            _enabled = false;
            UpdateVisibility(new Bounds[0]);
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                var local = sprite != null ? sprite.bounds.size : (Vector3)size;
                var scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(local.x * scale.x), Mathf.Abs(local.y * scale.y), 0f));
            }
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Returns a new shader for any name, unlike Unity, which gives null when no shader of that
        /// name is found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Material source)
        {
            color = source.color;
            shader = source.shader;
            mainTexture = source.mainTexture;
            _colors = new System.Collections.Generic.Dictionary<string, Color>(source._colors);
            _floats = new System.Collections.Generic.Dictionary<string, float>(source._floats);
        }
        public Material(Shader shader) { this.shader = shader; }

        [NonSerialized] private System.Collections.Generic.Dictionary<string, Color> _colors = new System.Collections.Generic.Dictionary<string, Color>();

        public Color color { get; set; } = Color.white;
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        /// <summary>
        /// A named colour of the shader; one never set reads white.
        /// </summary>
        [NonSerialized] private System.Collections.Generic.Dictionary<string, float> _floats = new System.Collections.Generic.Dictionary<string, float>();

        public Color GetColor(string name) { return _colors.TryGetValue(name, out var c) ? c : Color.white; }
        public void SetColor(string name, Color value) { _colors[name] = value; }
        public float GetFloat(string name) { return _floats.TryGetValue(name, out var f) ? f : 0f; }
        public void SetFloat(string name, float value) { _floats[name] = value; }
    }

    /// <summary>
    /// A blank sprite: only its rectangle and pixels per unit.
    /// </summary>
    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Texture2D texture { get; private set; }

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); }
        }

        /// <summary>
        /// The pivot is ignored, so bounds are always centred on the origin, unlike Unity, where
        /// the pivot shifts the sprite's bounds.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }
}

namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// A particle system's renderer: its material holds the particles' colour.
    /// </summary>
    public class ParticleSystemRenderer : Renderer
    {
    }
}
