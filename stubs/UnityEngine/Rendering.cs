// Plain stand-in for the game engine's rendering components: Material, Renderer, MeshRenderer,
// SpriteRenderer, TextMesh and Camera. Nothing is drawn; they hold the state scripts set and read.
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly,
    }
}

namespace UnityEngine
{
    public class Material : Object
    {
        // The renderer whose own copy this is, made by its first read of material.
        internal Renderer Owner;

        public Color color { get; set; } = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        private Material Shared;

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return Shared; }
            set { Shared = value; }
        }

        // The first read copies the shared material into one this renderer owns and uses from then
        // on, so a tint does not reach other renderers (a clone's copy belongs to the original).
        public Material material
        {
            get
            {
                if (Shared == null || Shared.Owner != this)
                {
                    Material source = Shared == null ? new Material { name = "Default-Material" } : Shared;
                    Shared = new Material(source) { Owner = this };
                    Shared.name = source.name + " (Instance)";
                }
                return Shared;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                return GameObject.FindGameObjectsWithTag("MainCamera")
                    .Select(go => go.GetComponent<Camera>())
                    .FirstOrDefault(c => c != null && c.enabled);
            }
        }
    }
}
