/*
 * Scrolls rows of sprite tiles sideways at per-layer speeds and moves tiles that leave past the
 * right edge back to the left end of their row, so each row repeats endlessly. Start drops
 * disabled layers, collects and sorts each layer's children, and measures tile spacing and sprite
 * width. It also fixes the camera edges once, so later camera movement is not tracked. Update
 * first moves every tile, then relocates each tile lying wholly right of the view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorvoTec
{
    public class ParallaxManager : MonoBehaviour
    {
        [System.Serializable]
        public class Layer
        {
            public bool enabled = true;
            public Transform tr;
            public float speed;
            [HideInInspector]
            public float diff;
            [HideInInspector]
            public float size;
            [HideInInspector]
            public List<Transform> childs = new List<Transform>();
        }
        [SerializeField]
        private List<Layer> layers = new List<Layer>();
        private float rightCam;
        private float leftCam;

        /// <summary>
        /// World size is pixel rect size divided by pixels per unit, times world scale; 512 px at
        /// 100 ppu and scale 2 gives 10.24 units. It is zero when no sprite is set.
        /// </summary>
        Vector2 GetSize(SpriteRenderer sp)
        {
            Vector2 size = Vector2.zero;
            if (sp.sprite != null)
            {
                float sizePerUnit = 1.0f / sp.sprite.pixelsPerUnit;
                size.x = sp.transform.lossyScale.x * sp.sprite.textureRect.width * sizePerUnit;
                size.y = sp.transform.lossyScale.y * sp.sprite.textureRect.height * sizePerUnit;
            }
            return size;
        }

        Vector2 GetBorders(Transform tr, float size)
        {
            return new Vector2(tr.position.x - size, tr.position.x + size);
        }

        bool IsVisible(Layer layer, int index)
        {
            var bord = GetBorders(layer.childs[index], layer.size);
            return !(bord.x > rightCam && bord.y > rightCam);
        }

        void Start()
        {
            layers.RemoveAll(x => !x.enabled);
            for (int i = 0; i < layers.Count; i++)
            {
                layers[i].childs = layers[i].tr.GetComponentsInChildren<Transform>().ToList<Transform>();
                // The result also contains the layer root itself, which is removed so it is not
                // moved along with its children.
                layers[i].childs.Remove(layers[i].childs.Find(x => x == layers[i].tr));
            }
            for (int i = 0; i < layers.Count; i++)
            {
                layers[i].childs = layers[i].childs.OrderBy(x => x.localPosition.x).ToList<Transform>();
                if (layers[i].childs.Count > 1)
                    layers[i].diff = layers[i].childs[1].localPosition.x - layers[i].childs[0].localPosition.x;
                // Each kept layer needs at least one child, because the first child by x sets the
                // width used for every tile. With a single child, diff stays 0.
                layers[i].size = GetSize(layers[i].childs[0].GetComponent<SpriteRenderer>()).x;
            }

            // With orthographicSize 5 and a 16:9 aspect, height is 10 and width is about 17.78, so
            // the edges sit 8.89 units either side of the camera.
            float height = 2f * Camera.main.orthographicSize;
            float width = height * Camera.main.aspect;

            rightCam = Camera.main.transform.position.x + width * 0.5F;
            leftCam = Camera.main.transform.position.x - width * 0.5F;
        }

        void Update()
        {
            for (int i = 0; i < layers.Count; i++)
                for (int j = 0; j < layers[i].childs.Count; j++)
                    AddPos(layers[i].childs[j], layers[i].speed * Time.deltaTime);
            for (int i = 0; i < layers.Count; i++)
                for (int j = 0; j < layers[i].childs.Count; j++)
                    if (!IsVisible(layers[i], j))
                        SetPos(layers[i].childs[j], GetMinPos(layers[i]));
        }

        float GetMinPos(Layer layer)
        {
            if (layer.childs.Count > 0)
            {
                Transform t = layer.childs[0];
                for (int i = 1; i < layer.childs.Count; i++)
                    if (layer.childs[i].position.x < t.position.x)
                        t = layer.childs[i];
                // If even the leftmost tile is past the right edge, the row restarts just left of
                // the view; otherwise the tile goes one spacing (diff) left of the leftmost tile.
                if (GetBorders(t, layer.size).x > rightCam)
                    return leftCam - layer.size * 0.5f;
                return t.localPosition.x - layer.diff;
            }
            return 0;
        }

        void AddPos(Transform tr, float add)
        {
            tr.Translate(add, 0, 0);
        }

        void SetPos(Transform tr, float p)
        {
            var pt = tr.localPosition;
            pt.x = p;
            tr.localPosition = pt;
        }
    }

}
