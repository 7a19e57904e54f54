/*
 * Asset made from the "Cloud Layers" menu entry. It holds a serialized, ordered list of
 * CloudLayerData and shares it only for reading, through an enumerable, a range-checked indexer
 * and a count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JaldeTro
{
    [CreateAssetMenu(fileName = "CloudLayers", menuName = "JaldeTro/Cloud Shadows/Cloud Layers", order = 1)]
    public class CloudLayers : ScriptableObject
    {

        [SerializeField]
        List<CloudLayerData> m_LayerData = new List<CloudLayerData>();

        public IEnumerable<CloudLayerData> Layers
        {
            get
            {
                // This is an iterator over the list itself, so changing the list while a caller
                // loops over it makes the loop throw.
                foreach (CloudLayerData cloudLayer in m_LayerData)
                    yield return cloudLayer;
            }
        }

        public CloudLayerData this[int index]
        {
            get
            {
                CloudLayerData data = null;
                // An out-of-range index returns null instead of throwing. With three layers, index
                // 3 or -1 gives null.
                if (index >= 0 && index < m_LayerData.Count)
                    data = m_LayerData[index];

                return data;
            }
        }

        public int LayerCount
        {
            get
            {
                return m_LayerData.Count;
            }
        }
    }
}
