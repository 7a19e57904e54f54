// Stand-in for the Unity engine's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer), Material,
// Shader, Sprite and Texture. Not Unity: keeps colours, sprites and material properties; nothing is drawn,
// and missing art is a blank placeholder (see README, stubs/).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly List<string> idNames = new List<string>();

        Shader() { }

        public bool isSupported { get { return true; } }

        // No shader files exist here: every name is found, as a shader with that name.
        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                shaders[name] = s;
            }
            return s;
        }

        // A stable id per property name for this run: names are numbered as they are first asked for.
        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                id = idNames.Count;
                ids[name] = id;
                idNames.Add(name);
            }
            return id;
        }

        internal static string PropertyName(int id)
        {
            return id >= 0 && id < idNames.Count ? idNames[id] : "#" + id;
        }
    }

    public class Material : Object
    {
        const string ColorProperty = "_Color";
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Shader _shader;
        internal Renderer owner;

        Material() : this((Shader)null) { }

        public Material(Shader shader)
        {
            _shader = shader;
            name = "";
            colors[ColorProperty] = Color.white;
        }

        // The copy a renderer makes of its shared material when a script first asks for renderer.material.
        internal Material(Material source)
        {
            _shader = source._shader;
            name = source.name + " (Instance)";
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
        }

        public Color color { get { return GetColor(ColorProperty); } set { SetColor(ColorProperty, value); } }

        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : default(Color); }
        public void SetColor(string name, Color value) { colors[name] = value; }

        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetFloat(int nameID, float value) { floats[Shader.PropertyName(nameID)] = value; }
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        Material _material;
        int _sortingOrder;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        // Nothing is drawn: a renderer counts as visible while it is enabled on an active object.
        public bool isVisible { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }

        // As in Unity: reading material gives this renderer its own copy of the shared material (a blank one if none).
        public Material material
        {
            get
            {
                if (_material == null || !ReferenceEquals(_material.owner, this))
                {
                    _material = _material == null ? new Material((Shader)null) : new Material(_material);
                    _material.owner = this;
                }
                return _material;
            }
            set
            {
                _material = value;
                if (value != null && ReferenceEquals(value.owner, null)) value.owner = this;
            }
        }

        public Material sharedMaterial { get { return _material; } set { _material = value; } }

        public int sortingOrder { get { return _sortingOrder; } set { _sortingOrder = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] _bones = new Transform[0];

        public Transform[] bones { get { return _bones; } set { _bones = value; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        Color _color = Color.white;
        Sprite _sprite;

        public Color color { get { return _color; } set { _color = value; } }
        public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
    }

    // A blank placeholder: no image is loaded.
    public sealed class Sprite : Object
    {
        internal float _pixelsPerUnit = 100f;
        internal Rect _textureRect;

        internal Sprite() { }

        public float pixelsPerUnit { get { return _pixelsPerUnit; } }
        public Rect textureRect { get { return _textureRect; } }
        /// <summary>For hosts and tests: a blank placeholder sprite of the given size in pixels.</summary>
        public static Sprite Create(string name, float width, float height)
        {
            return new Sprite { name = name, _textureRect = new Rect(0f, 0f, width, height) };
        }
    }

    public class Texture : Object
    {
        protected Texture() { }
    }
}
