// Stands in for the Unity engine (part: rendering objects — Material, Shader, textures, Camera, Canvas; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();
        public Shader() { }
        /// <summary>
        /// Always true here; Unity reports whether the current graphics hardware can run the
        /// shader.
        /// </summary>
        public bool isSupported { get { return true; } }
        public static int PropertyToID(string name)
        {
            int id;
            if (!Ids.TryGetValue(name, out id)) Ids[name] = id = Ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader != null ? shader.name : ""; }

        // Nothing is drawn, so nothing reads a material's properties: they are not kept.
        public void SetFloat(int nameID, float value) { }
        public void SetVector(int nameID, Vector4 value) { }
        public void SetTexture(int nameID, Texture value) { }
        public void SetTexture(string name, Texture value) { }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is dropped here; in Unity it sets the bits of the depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Cubemap : Texture { }

    public class Sprite : Object
    {
        public Sprite() { }
    }

    public class Font : Object { }

    public static class Graphics
    {
        /// <summary>
        /// Draws and copies nothing here; Unity renders source into dest through the material's
        /// shader.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class ReflectionProbe : Behaviour
    {
        public Texture customBakedTexture { get; set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Component c in EngineHost.LiveComponents())
                    if (c is Camera && ((Camera)c).isActiveAndEnabled && c.gameObject.tag == "MainCamera") return (Camera)c;
                return null;
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Unity's Collider2D has no size; here each collider is a box, 100 by 100 unless set.
        /// </summary>
        public Vector2 size { get; set; } = new Vector2(100, 100);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>Hits the enabled colliders on active objects whose rectangle holds the ray's x, y.</summary>
        public static int GetRayIntersectionNonAlloc(Ray ray, RaycastHit2D[] results)
        {
            var hits = new List<Collider2D>();
            foreach (Component c in EngineHost.LiveComponents())
            {
                Collider2D col = c as Collider2D;
                if (col == null || !col.isActiveAndEnabled) continue;
                Vector3 p = col.transform.position;
                Vector2 s = col.size;
                if (System.Math.Abs(ray.origin.x - p.x) <= s.x / 2 && System.Math.Abs(ray.origin.y - p.y) <= s.y / 2) hits.Add(col);
            }
            // Nearest first along the ray (+z); later-built colliders first on a tie.
            hits.Reverse();
            var ordered = new List<Collider2D>(hits);
            ordered.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
            int n = 0;
            for (; n < ordered.Count && n < results.Length; n++) results[n] = new RaycastHit2D { collider = ordered[n] };
            return n;
        }
    }
}
