/*
 * Spawns pooled objects for each layer at random intervals and heights, moves them sideways at the
 * layer's speed, and returns them to the pool once they pass a fixed x right of the camera. Start
 * adopts or destroys each layer's pre-placed object, picks the first spawn delay, may shift the
 * spawn x left of the view, drops disabled layers and starts a coroutine that does the per-frame
 * work.
 */
using System.Collections;
using System.Collections.Generic;
using NLPool;
using UnityEngine;

namespace DorvoTec
{
    public class RandomParallaxManager : MonoBehaviour
    {
        [System.Serializable]
        public class Layer
        {
            public bool enabled = true;
            public int prefabId;
            public float speed;
            public Vector2 timeSpawn;
            [HideInInspector]
            public float timeFromLastSpawn;
            [HideInInspector]
            public float nextSpawnTime;

            public float xPos;
            public Vector2 yPos;
            public float zPos;
            public Transform alreadyObj;
            public bool destroyAlready;

            [HideInInspector]
            public List<Transform> items = new List<Transform>();
        }
        [SerializeField]
        private List<Layer> layers = new List<Layer>();
        private float deleteX;
        [SerializeField]
        private bool spawnBeforeCam = true;

        void Start()
        {
            float height = 2f * Camera.main.orthographicSize;
            float width = height * Camera.main.aspect;
            // deleteX is a full view width right of the camera centre, half a width past the right
            // edge; camLeft mirrors it on the left. With width 17.78 and the camera at 0, deleteX
            // is 17.78.
            deleteX = Camera.main.transform.position.x + width;
            float camLeft = Camera.main.transform.position.x - width;

            for (int i = 0; i < layers.Count; i++)
                if (layers[i].alreadyObj != null)
                {
                    if (layers[i].destroyAlready || !layers[i].enabled)
                        Destroy(layers[i].alreadyObj.gameObject);
                    else
                        layers[i].items.Add(layers[i].alreadyObj);
                }
            for (int i = 0; i < layers.Count; i++)
            {
                layers[i].nextSpawnTime = Random.Range(layers[i].timeSpawn.x, layers[i].timeSpawn.y);
                // A spawn x right of the view's left edge moves to camLeft; with the numbers
                // above, xPos 0 exceeds -8.89 and becomes -17.78.
                if (spawnBeforeCam && layers[i].xPos > camLeft + width * 0.5f)
                    layers[i].xPos = camLeft;
            }

            // Disabled layers are removed only after the setup loops, so their pre-placed objects
            // have already been destroyed.
            layers.RemoveAll(x => !x.enabled);
            StartCoroutine(UpdateCor());
        }

        IEnumerator UpdateCor()
        {
            while (true)
            {
                for (int i = 0; i < layers.Count; i++)
                {
                    layers[i].timeFromLastSpawn += Time.deltaTime;
                    // At most one object spawns per layer per frame, and the timer restarts at
                    // zero instead of carrying over the overshoot.
                    if (layers[i].timeFromLastSpawn > layers[i].nextSpawnTime)
                    {
                        var g = PoolManager.Get(layers[i].prefabId).gameObject;
                        g.transform.position = new Vector3(layers[i].xPos, Random.Range(layers[i].yPos.x, layers[i].yPos.y), layers[i].zPos);
                        layers[i].items.Add(g.transform);
                        layers[i].timeFromLastSpawn = 0;
                        layers[i].nextSpawnTime = Random.Range(layers[i].timeSpawn.x, layers[i].timeSpawn.y);
                    }
                    for (int j = 0; j < layers[i].items.Count; j++)
                        AddPos(layers[i].items[j], layers[i].speed * Time.deltaTime);
                }
                for (int i = 0; i < layers.Count; i++)
                {
                    bool isClear = false;
                    for (int j = 0; j < layers[i].items.Count; j++)
                        if (layers[i].items[j].position.x > deleteX)
                        {
                            isClear = true;
                            var pool = layers[i].items[j].GetComponent<PoolObject>();
                            pool.Return();
                            // Slots are nulled during the scan and removed afterward, so indexes
                            // stay valid while iterating.
                            layers[i].items[j] = null;
                        }
                    if (isClear)
                        layers[i].items.RemoveAll(x => x == null);
                }
                yield return null;
            }
        }

        void AddPos(Transform tr, float add)
        {
            tr.Translate(add, 0, 0);
        }

    }
}
