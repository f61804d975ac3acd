// Stand-in for the engine's cameras, renderers, Animator, materials, textures and sprites (plain: nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        static Screen()
        {
            EngineHost.Resetting += () =>
            {
                width = 1920;
                height = 1080;
            };
        }

        /// <summary>
        /// Settable here and set back to 1920x1080 on reset; Unity's are read-only and give the
        /// real window size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // The first active, enabled camera on an object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public float aspect => (float)Screen.width / Screen.height;

        // Orthographic mapping: the screen's centre is the camera position, its height 2 * orthographicSize.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * w, c.y + (p.y / Screen.height - 0.5f) * 2f * h, c.z + p.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
        private bool ownMaterial;

        // As the engine does, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }

        public virtual Bounds bounds => Box(Vector2.one);

        /// <summary>
        /// Ignores rotation and has zero depth; Unity's bounds enclose the rotated mesh or sprite
        /// and follow the sprite's pivot.
        /// </summary>
        protected Bounds Box(Vector2 size)
        {
            Vector3 s = transform.lossyScale;
            return new Bounds(transform.position, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0f));
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // Centred on the position; the sprite's size in units (rect / pixelsPerUnit), else 1x1; times the scale.
        public override Bounds bounds => Box(sprite != null ? sprite.rect.size / sprite.pixelsPerUnit : Vector2.one);
    }

    public class Material : Object
    {
        private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Color color = Color.white;
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero;
        }

        public void SetTextureOffset(string propertyName, Vector2 value)
        {
            offsets[propertyName] = value;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> temporaries = new List<RenderTexture>();

        static RenderTexture()
        {
            EngineHost.Resetting += temporaries.Clear;
        }

        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        // How many temporaries are taken and not yet released.
        public static int TemporaryCount => temporaries.Count;

        /// <summary>
        /// Always makes a new texture; Unity may hand back one released earlier with the same
        /// settings.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            var rt = new RenderTexture(width, height, depthBuffer);
            temporaries.Add(rt);
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            temporaries.Remove(temp);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        // pivot is given relative to the rect (0..1); the pivot property reads in pixels, as in the engine.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit };
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat = null)
        {
            // Only records the call for tests to read; no pixels are copied.
            EngineHost.Blits.Add((source, dest, mat));
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    // Parameters are kept and readable; a trigger reads true through GetBool until reset.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetInteger(string name, int value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;
    }
}
