/*
 * Draws an outline by turning the graphic's vertices into eight offset, tinted copies placed
 * behind the untouched glyphs. ModifyMesh reads the triangle stream, passes it to ModifyVertices
 * and writes the result back. ModifyVertices scales the offset for best-fit text and calls
 * ApplyShadow once for each direction: the four diagonals, then left and right, then up and down.
 * Each property setter marks the graphic's vertices dirty, so the mesh is rebuilt with the new
 * values.
 */
using System.Collections.Generic;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Nicer Outline")]
    public class NicerOutline : BaseMeshEffect
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] private bool m_UseGraphicAlpha = true;

        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                // Each axis is clamped to ±600, so (700, -900) is stored as (600, -600).
                if (value.x > 600f)
                    value.x = 600f;
                if (value.x < -600f)
                    value.x = -600f;

                if (value.y > 600f)
                    value.y = 600f;
                if (value.y < -600f)
                    value.y = -600f;

                // An unchanged value returns early and skips the mesh rebuild.
                if (m_EffectDistance == value)
                    return;
                m_EffectDistance = value;

                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        public bool useGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set
            {
                m_UseGraphicAlpha = value;
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        /// <summary>
        /// For each vertex in [start, end), appends an unmodified copy to the list and rewrites the
        /// entry in place as an offset, recolored shadow. The range therefore becomes shadow, and
        /// the originals move to the end of the list.
        /// </summary>
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            // Reserves twice the current count, so the appends below do not repeatedly grow the
            // list.
            var buffer = verts.Count * 2;
            if (verts.Capacity < buffer)
                verts.Capacity = buffer;

            for (var i = start; i < end; ++i)
            {
                var vt = verts[i];
                verts.Add(vt);

                var v = vt.position;
                v.x += x;
                v.y += y;
                vt.position = v;
                var newColor = color;
                if (m_UseGraphicAlpha)
                	newColor.a = (byte)((color.a * verts[i].color.a) / 255);
                vt.color = newColor;
                verts[i] = vt;
            }
        }

        public override void ModifyMesh(VertexHelper vertexHelper)
        {
            if (!IsActive())
                return;

            var verts = new List<UIVertex>();
            // The stream is a triangle list of three vertices per triangle, which
            // AddUIVertexTriangleStream takes back after Clear.
            vertexHelper.GetUIVertexStream(verts);

            ModifyVertices(verts);

            vertexHelper.Clear();
            vertexHelper.AddUIVertexTriangleStream(verts);
        }

        public void ModifyVertices(List<UIVertex> verts)
        {
            if (!IsActive())
                return;

            var text = GetComponent<Text>();
            var best_fit_adjustment = 1f;
            // The offset shrinks in proportion to the best-fit size: a size of 20 used with a
            // maximum of 41 gives 20/40 = 0.5, so the default (1, -1) becomes (0.5, -0.5).
            if (text && text.resizeTextForBestFit)
                best_fit_adjustment = (float)text.cachedTextGenerator.fontSizeUsedForBestFit / ((float)text.resizeTextMaxSize - 1);

            var pos_x = effectDistance.x * best_fit_adjustment;
            var pos_y = effectDistance.y * best_fit_adjustment;

            var start = 0;
            var end = verts.Count;
            // Each call passes the appended originals from the call before as its range. With N
            // vertices, after eight calls the list holds 9N: indices 0 to 8N-1 are shadows, and
            // the untouched originals sit last, so they draw on top.
            ApplyShadow(verts, effectColor, start, verts.Count, pos_x, pos_y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, pos_x, -pos_y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -pos_x, pos_y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -pos_x, -pos_y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, pos_x, 0);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -pos_x, 0);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, pos_y);

            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, -pos_y);
        }
    }
}
