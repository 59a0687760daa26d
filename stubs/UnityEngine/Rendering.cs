// Stands in for the Unity engine's API (UnityEngine.Mesh, MeshFilter, Renderer, MeshRenderer, Material, Animator, Canvas,
// CanvasGroup). Written from the callers; no engine code is copied. Nothing is drawn or animated: values are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Mesh data; only the texture coordinates are kept.</summary>
    public sealed class Mesh : Object
    {
        /// <summary>The texture coordinates.</summary>
        private Vector2[] uvValue = new Vector2[0];

        /// <summary>A copy of the texture coordinates; setting stores a copy.</summary>
        public Vector2[] uv
        {
            get { return (Vector2[])this.uvValue.Clone(); }
            set { this.uvValue = (Vector2[])value.Clone(); }
        }

        /// <summary>A copy of this mesh.</summary>
        internal Mesh Copy()
        {
            var copy = new Mesh();
            copy.name = this.name;
            copy.uvValue = (Vector2[])this.uvValue.Clone();
            return copy;
        }
    }

    /// <summary>Holds the mesh of an object.</summary>
    public sealed class MeshFilter : Component
    {
        /// <summary>The assigned (possibly shared) mesh.</summary>
        [SerializeField]
        private Mesh meshValue;

        /// <summary>Whether meshValue is this filter's own mesh.</summary>
        private bool ownsMesh;

        /// <summary>This filter's own mesh: on first read, a copy of the shared one (or a new one).</summary>
        public Mesh mesh
        {
            get
            {
                if (!this.ownsMesh)
                {
                    this.meshValue = this.meshValue == null ? new Mesh() : this.meshValue.Copy();
                    this.ownsMesh = true;
                }

                return this.meshValue;
            }

            set
            {
                this.meshValue = value;
                this.ownsMesh = true;
            }
        }
    }

    /// <summary>Base of the renderers: holds the material.</summary>
    public class Renderer : Component
    {
        /// <summary>The assigned (possibly shared) material.</summary>
        [SerializeField]
        private Material materialValue;

        /// <summary>Whether materialValue is this renderer's own material.</summary>
        private bool ownsMaterial;

        /// <summary>This renderer's own material: on first read, a copy of the shared one (or a new one).</summary>
        public Material material
        {
            get
            {
                if (!this.ownsMaterial)
                {
                    this.materialValue = this.materialValue == null ? new Material() : this.materialValue.Copy();
                    this.ownsMaterial = true;
                }

                return this.materialValue;
            }

            set
            {
                this.materialValue = value;
                this.ownsMaterial = true;
            }
        }
    }

    /// <summary>Renders a mesh.</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Named colour properties of a material ("_Color" is the main colour, white at first).</summary>
    public class Material : Object
    {
        /// <summary>Colours by property name.</summary>
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        /// <summary>Creates a material with a white main colour.</summary>
        internal Material()
        {
            this.colors["_Color"] = Color.white;
        }

        /// <summary>The colour of a property (clear black when never set).</summary>
        public Color GetColor(string name)
        {
            Color value;
            this.colors.TryGetValue(name, out value);
            return value;
        }

        /// <summary>Sets the colour of a property.</summary>
        public void SetColor(string name, Color value)
        {
            this.colors[name] = value;
        }

        /// <summary>A copy of this material.</summary>
        internal Material Copy()
        {
            var copy = new Material();
            copy.name = this.name;
            foreach (var pair in this.colors)
            {
                copy.colors[pair.Key] = pair.Value;
            }

            return copy;
        }
    }

    /// <summary>Animation state parameters; the values are kept, nothing animates.</summary>
    public class Animator : Behaviour
    {
        /// <summary>Bool (and trigger) parameters.</summary>
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>Playback speed.</summary>
        public float speed { get; set; } = 1f;

        /// <summary>Sets a bool parameter.</summary>
        public void SetBool(string name, bool value)
        {
            this.bools[name] = value;
        }

        /// <summary>Reads a bool parameter (false when never set).</summary>
        public bool GetBool(string name)
        {
            bool value;
            this.bools.TryGetValue(name, out value);
            return value;
        }

        /// <summary>Sets a trigger parameter (kept as a true bool).</summary>
        public void SetTrigger(string name)
        {
            this.bools[name] = true;
        }
    }

    /// <summary>Root of a UI.</summary>
    public sealed class Canvas : Behaviour
    {
    }

    /// <summary>Raycast blocking of a UI group.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        /// <summary>Whether the group receives pointer events.</summary>
        [SerializeField]
        private bool blocksRaycastsValue = true;

        /// <summary>Whether the group receives pointer events.</summary>
        public bool blocksRaycasts
        {
            get { return this.blocksRaycastsValue; }
            set { this.blocksRaycastsValue = value; }
        }
    }
}
