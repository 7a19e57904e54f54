// Stand-in for Unity's UI package (uGUI): EventSystems (EventSystem, pointer handlers) and UI (Graphic, Image, Text, Selectable...).
// Not Unity: keeps colours, sprites, texts and values; nothing is drawn and fades land at once (see README, stubs/).
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        public void SetSelectedGameObject(GameObject selected)
        {
        }

        // Stand-in: every active Graphic whose rect, placed at its transform's position and scaled by
        // its lossy scale, holds the pointer is hit; the last in hierarchy order (drawn on top) comes first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            var hits = new List<RaycastResult>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.transform.parent == null)
                {
                    Collect(go.transform, eventData.position, hits);
                }
            }
            hits.Reverse();
            raycastResults.AddRange(hits);
        }

        static void Collect(Transform t, Vector2 point, List<RaycastResult> hits)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            Graphic graphic = t.gameObject.GetComponent<Graphic>();
            var rt = t as RectTransform;
            if (graphic != null && graphic.IsActive() && rt != null && Holds(rt, point))
            {
                hits.Add(new RaycastResult { gameObject = t.gameObject });
            }
            foreach (Transform child in t.children.ToArray())
            {
                Collect(child, point, hits);
            }
        }

        static bool Holds(RectTransform rt, Vector2 point)
        {
            Rect r = rt.rect;
            Vector3 pos = rt.position;
            Vector3 scale = rt.lossyScale;
            float x = pos.x + r.x * scale.x;
            float y = pos.y + r.y * scale.y;
            float w = r.width * scale.x;
            float h = r.height * scale.y;
            return point.x >= x && point.x <= x + w && point.y >= y && point.y <= y + h;
        }
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        Material m_Material;

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer cr = GetComponent<CanvasRenderer>();
                return cr != null ? cr : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            // As in Unity, a graphic with no material of its own has a default one.
            get { return m_Material ?? (m_Material = new Material(Shader.Find("UI/Default"))); }
            set { m_Material = value; }
        }

        // A UI object's transform is a RectTransform in Unity; a plain one is swapped for it here.
        public RectTransform rectTransform
        {
            get
            {
                var rt = transform as RectTransform;
                return rt != null ? rt : gameObject.AddComponent<RectTransform>();
            }
        }

        // Stand-in: nothing is drawn, so the fade lands at once on the canvas renderer's alpha.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.SetAlpha(alpha);
        }

        // Stand-in: lands at once; the canvas renderer keeps only an alpha, so only targetColor.a (when useAlpha) is kept.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            if (useAlpha)
            {
                canvasRenderer.SetAlpha(targetColor.a);
            }
        }

        public virtual void SetVerticesDirty()
        {
        }

        // Stand-in: no layout is kept, so the native size is not applied.
        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        TextGenerator m_Generator;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public TextGenerator cachedTextGenerator
        {
            get
            {
                if (m_Generator == null)
                {
                    m_Generator = new TextGenerator();
                }
                return m_Generator;
            }
        }

        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMaxSize { get; set; } = 40;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        bool m_IsOn;

        /// <summary>The scene's wiring: what a change of isOn calls.</summary>
        public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    // Stand-in: the value is kept as set; the range the scene gives the slider is not checked.
    public class Slider : Selectable
    {
        float m_Value;

        public virtual float value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        List<OptionData> m_Options = new List<OptionData>();
        int m_Value;

        /// <summary>The scene's wiring: what a change of value calls.</summary>
        public readonly UnityEvent<int> onValueChanged = new UnityEvent<int>();

        /// <summary>Whether the list is open (Show) or closed (Hide); the list itself is not drawn.</summary>
        public bool isShown { get; private set; }

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; }
        }

        // As in Unity: clamped to the options; with no options the value stays.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Options.Count == 0)
                {
                    return;
                }
                value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (m_Value == value)
                {
                    return;
                }
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
        }

        public void Show()
        {
            isShown = true;
        }

        public void Hide()
        {
            isShown = false;
        }

        // Stand-in: there is no caption to refresh.
        public void RefreshShownValue()
        {
        }
    }

    public class ScrollRect : UIBehaviour
    {
        // Stand-in: there is no content to measure; the position starts at the top (1) and is kept as set.
        public float verticalNormalizedPosition { get; set; } = 1f;
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected Graphic graphic
        {
            get { return GetComponent<Graphic>(); }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    // Stand-in: no mesh is built, so the shadow adds nothing.
    public class Shadow : BaseMeshEffect
    {
        public override void ModifyMesh(VertexHelper vh)
        {
        }
    }

    public class Outline : Shadow
    {
    }

    // Stand-in: holds the vertices as one triangle list.
    public class VertexHelper
    {
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public void Clear()
        {
            m_Vertices.Clear();
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(m_Vertices);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            m_Vertices.AddRange(verts);
        }
    }
}
